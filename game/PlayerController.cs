/*
 * Moves one player token over the Mission board, one cell per step. SetWantedCasilla sets the
 * target and folds overshoots back from the end. Each Move(false) waits casMoveTime, steps
 * playerCell one cell and sets dest, while Update lerps toward dest. Teleport and Move(true) jump
 * at once, and MoveWin sends a winner to a given position with dance effects.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
	public int playerID;
	public int playerCell = -1;
	public string playerName = "JUGADOR 1";
	
	
	public int moving;
	public float moveTimer;
	public Vector3 dest;
	public float posOffSet = 0.05f;
	private DataMover _dataMover;
	//Funciones complementarias del movimiento
	
	private float movementLife = 0.0f;
	public float casMoveTime = 0.2f;
	public int wantedCas;
	
	private bool mustGoFwdAndBack;
	
	
	public void Start()
	{
		_dataMover = GameObject.Find("DataMover").GetComponent<DataMover>();
		Invoke("RealStart",0.1f);
	}
	
	public void RealStart()
	{
	}
	
	public void Update()
	{
	    
		if (moving==1) doMove();
	}
	
	public bool Move(bool force)
	{
		// A target of 0 always snaps with no animation.
		if (force || wantedCas == 0)
		{
			var cas = GameObject.FindGameObjectsWithTag("Tablero")[0].GetComponent<Mission>().tablero[wantedCas] as Casilla;
			transform.position = cas.playerPos;
			playerCell = wantedCas;
			return true;
		}
		
		movementLife += Time.deltaTime;
		
		if (movementLife < casMoveTime)
			return false;
		
		
		var tmpWantedCas = playerCell;
		// At or past the last cell with a bounce pending, the step goes back one and clears the
		// flag. Until then the flag forces forward steps even though wantedCas is below
		// playerCell.
		if ((playerCell >= maxCasillas - 1) && mustGoFwdAndBack) 
		{
		    mustGoFwdAndBack = false;
		    tmpWantedCas--;
		}
		
		else if (playerCell < wantedCas || mustGoFwdAndBack)
		    tmpWantedCas++;
		    
		else if (playerCell > wantedCas)
			tmpWantedCas--;
		
		Debug.Log("WANTED CAS: " + wantedCas + " PLAYER CELL : " + playerCell + " MUST GO FWD : " + mustGoFwdAndBack);
			
		var nextCas = GameObject.FindGameObjectsWithTag("Tablero")[0].GetComponent<Mission>().tablero[tmpWantedCas] as Casilla;
		movementLife = 0;
		playerCell = tmpWantedCas;
		dest = nextCas.playerPos;
		dest.y = 0;
		if (moving == 0)
			gameObject.GetComponent<RotationDance>().StartRotating();
		moving = 1;
		moveTimer = 0;
		// Returns false on waiting frames and on intermediate cells, and true only once the bounce
		// is done and playerCell equals wantedCas.
		return (!mustGoFwdAndBack && wantedCas == playerCell); 
	}
	
	public void SetWantedCasilla(int _WCas, int _maxCasillas)
	{
	    Debug.Log("Setting wanted casilla to :"+_WCas);
		wantedCas = _WCas;
		maxCasillas = _maxCasillas;
		if (_WCas > _maxCasillas - 1) 
		{
		    mustGoFwdAndBack = true;
		    // Overshoot reflects off the end. For example, 20 cells and target 22 gives
		    // 20-(22-20)-2 = 16: forward to 19, then back three cells.
		    wantedCas = _maxCasillas - (_WCas - _maxCasillas) - 2 ;
		    Debug.Log("Changed to : " + wantedCas);
		}
	}
	private int maxCasillas;
	
	public bool InTheEnd()
	{
		// True about 30% of the time once fewer than six cells remain before maxCasillas.
		if (maxCasillas - playerCell < 6 && Random.Range(0.0f,1.0f) > 0.7f)
			return true;
		else
			return false;
	}
	
	private bool winner;
	public void MoveWin(Vector3 _position)
	{
		winner = true;
		movementLife = 0;
		playerCell++;
		dest = _position;
		gameObject.GetComponent<RotationDance>().StartRotating();
		moving = 1;
		moveTimer = 0;
		Invoke("StartHappyTime", 1.0f);
	}
	
	public void StartHappyTime()
	{
		gameObject.GetComponent<RotationDance>().EndRotation();
		gameObject.SendMessage("InitScrollDance");
		gameObject.SendMessage("InitScaleDance");
	}
	
	public void Teleport(int to)
	{
		GameObject e1 = (GameObject)Instantiate(Resources.Load("ToonExplosion/ToonExplosion", typeof(GameObject)));
		GameObject e2 = (GameObject)Instantiate(Resources.Load("ToonExplosion/ToonExplosion", typeof(GameObject)));
		var cas = GameObject.FindGameObjectsWithTag("Tablero")[0].GetComponent<Mission>().tablero[to] as Casilla;
		e1.transform.position = this.transform.position + new Vector3 (0,0.1f,0);
		e2.transform.position = cas.playerPos + new Vector3 (0,0.1f,0);
		transform.position = cas.playerPos;
		playerCell = to;
		wantedCas = to;
		//Create Explosion
		//Teleport
	}
	
	public void MoveNext()
	{
		wantedCas = playerCell + 1;
		Move(false);
	}
	
	public void doMove()
	{
		moveTimer += Time.deltaTime;
		// Lerping from the current position with a growing t eases in and lands on dest once
		// moveTimer reaches 1, about a second after the step.
		transform.position = Vector3.Lerp(transform.position, dest, moveTimer);
		if (moveTimer >= 1.0f)
		{
			moving = 0;
			// A winner keeps spinning until StartHappyTime ends the rotation.
			if (!winner) gameObject.GetComponent<RotationDance>().EndRotation();
		}
	}
	
	public void PlaceInStart(Vector2 _position)
	{
		// The 2D x maps to x and y maps to z, on the ground plane at y 0.
		transform.position = new Vector3(_position.x, 0, _position.y);
		playerCell = 0;
	}
}
