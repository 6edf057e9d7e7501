/*
 * Runs a turn-based board game as a state machine. Update checks gameStatus each frame and moves
 * on through ChangeStatus: 0 waits for a roll, 1 throws the dice, 2 and 3 set and walk the target
 * cell, 4 pauses, 5 checks the landing cell and shows its card, 6 hides the card and passes the
 * turn, and 8 waits one second before returning to 0. ChangeStatus is the only place that switches
 * state. It records the previous state, resets statusTimer and runs the entry action for the new
 * state. StartGame creates the pieces from saved DataMover data or from GameData, and every turn
 * or position change is reported back to DataMover.
 */
using System.Xml;
using UnityEngine;
using System.Collections;

[System.Serializable]
public class GameController : MonoBehaviour
{
    /// <summary>
    /// Maps each seat index, from 0 to players-1, to its instantiated piece. StartGame fills it and
    /// ChangePlayer reads it.
    /// </summary>
    public Hashtable player = new Hashtable();
    public float rollTime = 1.0f;
    public float rollRespawn = 0.5f;
    
    /// <summary>
    /// Seconds since the last ChangeStatus call. Update advances it, and the per-state waits
    /// compare against it.
    /// </summary>
    public float statusTimer;
    /// <summary>
    /// Set to 1 on entering state 1 and cleared when the dice are thrown, so state 1 throws only
    /// once.
    /// </summary>
    public int rolling;

    /// <summary>
    /// Stays -1 until StartGame sets it to 0.
    /// </summary>
    private int gameStatus = -1;
    
    private int previousStatus = -1;

    /// <summary>
    /// A negative value makes Update call StartGame.
    /// </summary>
    public int turno = -1;	//Jugador actual
    public int players = 2;  //Num players

    private DataMover dataMover;

    /// <summary>
    /// Cells are numbered 0 to 103, and reaching cell 103 makes ShowCard call EndGame.
    /// </summary>
    private int maxCasillas = 104;
    public GameObject touchSparks;
    public GameObject[] ficha;
    public PlayerController actPlayer;
    public GameObject casImageBack;
	public TextMesh casImageTitle;
	public TextMesh casImageText;
	public TextMesh casImagePenaltyText;

    public Material[] carMaterials;
    public ParticleSystem endEffect;
    public TextMesh toDoText;

    public AudioClip cambioTurnoSound;
	public AudioClip ganadorSound;
	public AudioClip tarjetaEntradaSound;
	public AudioClip endingSound;
	public AudioClip volverAlPrincipioSound;
    public AudioClip pasosSound;

    public GameObject dados;
    public GameObject iconoCerrar;
    public GameObject playerMarker;

    /// <summary>
    /// A one-shot override that the next throw uses up after the dice are displayed.
    /// </summary>
    public bool dadosTrucados;
    public GameObject initalPositionMargins;

    private GameObject weatherObj;
    /// <summary>
    /// Moves through the order 0, 2, 1, 3 and never goes backwards.
    /// </summary>
    private int weatherStatus;

    /// <summary>
    /// Step counts that ChangeStatus adds to the current cell. They are also reused as a one-step
    /// penalty and set to zero after a card is shown.
    /// </summary>
    private int rand_1;
    private int rand_2;

    /// <summary>
    /// Set by RollDice and used up by Update in state 0, so the state change happens on the
    /// following frame.
    /// </summary>
    private bool isRolling;
    
    /// <summary>
    /// Counts down while in state 0, and the help sprite appears when it reaches zero. It is reset
    /// to 5 on each new turn and set to 15 at game start.
    /// </summary>
    private float helpTimer = 5.0f;
    public SpriteRenderer helpSprite;

	public GameObject pentaltyText;
	public AudioClip tragar;

    /// <summary>
    /// Counts the penalty steps taken this turn and appears on the card as "+n". ChangePlayer
    /// resets it.
    /// </summary>
    public int penaltyCount;
    /// <summary>
    /// Set by ShowEnding, after which Update only advances statusTimer.
    /// </summary>
    private bool ended;
    
    public GameObject x2dice;

	/// <summary>
	/// Runs at the end of state 6. SetWeather is called first so that it reads the outgoing
	/// player's cell.
	/// </summary>
	public virtual void ChangePlayer()
	{
        SetWeather();
		
		turno ++;
        penaltyCount = 0;
		// Wraps the seat index: with 3 players, seat 2 becomes 3 and then 0.
		if(turno == players)
			turno = 0;

		PlaySound( cambioTurnoSound );
		dataMover.ChangeTurn(turno);

        // Nudges the outgoing piece along z over half a second before actPlayer is switched.
        LeanTween.move( actPlayer.gameObject, actPlayer.transform.position + new Vector3(0f,0f,0.0168f), 0.5f);
        GameObject p = (GameObject)player[turno];
        while(null == p)
        {
        }
        
        actPlayer = p.GetComponent<PlayerController>();
		
		// Points the camera at the new player's piece.
		Camera.main.GetComponent<CamController>().target = p.transform;
	}
	
	public virtual bool IsFirstPass()
	{
		return previousStatus != gameStatus;
	}

    /// <summary>
    /// Because of the else-if chain, each call advances the weather by at most one step. For
    /// example, a player on cell 50 while weatherStatus is 0 moves it to 2 now, and to 1 only at
    /// the next turn change.
    /// </summary>
    public virtual void SetWeather()
    {
        if(weatherStatus == 0 && actPlayer.playerCell > 14)
        {
            weatherStatus = 2;
            weatherObj.SendMessage("SetCurrentWeather", 2);
        }
        else if(weatherStatus == 2 && actPlayer.playerCell > 44)
        {
            weatherStatus = 1;
            weatherObj.SendMessage("SetCurrentWeather", 1);
        }
        else if(weatherStatus == 1 && actPlayer.playerCell > 80)
        {
            weatherStatus = 3;
            weatherObj.SendMessage("SetCurrentWeather", 3);
        }
    }
	
	/// <summary>
	/// Accepts a roll only in state 0, and only after rollRespawn seconds there (0.5 by default).
	/// It returns whether the roll was taken.
	/// </summary>
	public virtual bool RollDice()
	{
		if(gameStatus == 0 && statusTimer > rollRespawn)
		{
            isRolling = true;
            GameObject.FindGameObjectsWithTag("MainCamera")[0].GetComponent<CamController>().mustFollow = true;
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Started once, together with StartGame, while the camera is locked. It slides the dice, close
	/// icon and marker 0.3 aside, pans the camera out and back, scales the dice up from zero, then
	/// tweens the three objects back.
	/// </summary>
	public virtual IEnumerator CameraTraveling()
	{
        Camera.main.GetComponent<CamController>().Lock();
        touchSparks.SetActive(false);

        dados.transform.localPosition = new Vector3(dados.transform.localPosition.x + 0.3f, dados.transform.localPosition.y, dados.transform.localPosition.z);
        iconoCerrar.transform.localPosition = new Vector3(iconoCerrar.transform.localPosition.x + 0.3f, iconoCerrar.transform.localPosition.y, iconoCerrar.transform.localPosition.z);
        playerMarker.transform.localPosition = new Vector3(playerMarker.transform.localPosition.x - 0.3f, playerMarker.transform.localPosition.y, playerMarker.transform.localPosition.z);

		Vector3 init = Camera.main.transform.position;
		float life = 0;
        // Each pan loop ends only when the camera x coordinate matches the given value. Slerp's t
        // stops at 1 after 5 seconds, which leaves the camera at init plus or minus 1.2 on x.
        while( !Mathf.Approximately( Camera.main.transform.position.x, 0.3151795f ) )
		{
            Camera.main.transform.position = Vector3.Slerp( init, init + new Vector3( 1.2f , 0f, 0f ), life/5.0f );
			life += Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}
        init = Camera.main.transform.position;
        life = 0;
        while (!Mathf.Approximately( Camera.main.transform.position.x, -0.8848206f ) )
        {
            Camera.main.transform.position = Vector3.Slerp(init, init + new Vector3( -1.2f, 0f, 0f), life / 5.0f);
            life += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }

		life = 0;
        // The t value reaches 1 after one second, at which point the scale equals 0.01 and the
        // loop ends.
        while( !Mathf.Approximately( GameObject.Find("dados").transform.localScale.x, 0.01f) )
		{
            GameObject.Find("dados").transform.localScale = Vector3.Slerp( Vector3.zero, new Vector3(0.01f, 0.01f, 0.01f), life / 1.0f);
			life += Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}

        LeanTween.moveLocalX( dados, dados.transform.localPosition.x - 0.3f, 1.0f, new Hashtable {{"ease", LeanTweenType.easeInOutQuad}});
        LeanTween.moveLocalX( iconoCerrar, iconoCerrar.transform.localPosition.x - 0.3f, 1.0f, new Hashtable {{"ease", LeanTweenType.easeInOutQuad}});
        LeanTween.moveLocalX( playerMarker, playerMarker.transform.localPosition.x + 0.3f, 1.0f, new Hashtable {{"ease", LeanTweenType.easeInOutQuad}});

        touchSparks.SetActive(true);

		Camera.main.GetComponent<CamController>().Unlock();
	}
	
	public virtual void Update()
	{		
        // Advanced before the ended check, so the timer keeps running after the game ends.
        statusTimer += Time.deltaTime;

        if(ended)
            return;

		// StartGame assigns turno, so this branch only runs on the first frame.
		if(turno < 0)
		{
            StartGame();
            StartCoroutine( CameraTraveling() );
		}
		else {
            if (gameStatus == 0)
            {
                helpTimer -= Time.deltaTime;
                if(helpTimer <= 0) helpSprite.enabled = true;

                if (isRolling)
                {
                    isRolling = false;
                    rolling = 1;

                    ChangeStatus(1);
                    helpSprite.enabled = false;
                }
            }
            else if(gameStatus == 1)
            {
                // Throws the dice once rollTime seconds have passed in state 1.
                if(statusTimer > rollTime && rolling > 0)
                {	
                    rolling = 0;
                    ChangeStatus(2);

                    if( actPlayer.InTheEnd() )
                    {
                        rand_1 = 1;
                        // Makes the sum land exactly on the last cell. For example, from cell 98
                        // the throw is 1 + (104 - 98 - 2) = 5, which reaches cell 103.
                        rand_2 = maxCasillas - actPlayer.playerCell - 2;
                    }else
                    {
                        // Random.Range with int bounds excludes the upper bound, so each die is 1
                        // to 6 and a normal roll sums 2 to 12.
                        rand_1 = Random.Range(1, 7);
                        rand_2 = Random.Range(1, 7);
                    }
                    
                    // The dice show the values before doubling. With more than 8 players a shown 3
                    // and 4 move the piece 14 cells.
                    GameObject.Find("dados").GetComponent<Dice>().SetDice(rand_1, rand_2);
                    
                    if(players > 8)
                    {
                        rand_1 *= 2;
                        rand_2 *= 2;
                    }
                    if(dadosTrucados)
                    {
                        dadosTrucados = false;
                        rand_1 = 5;
                        rand_2 = 0;
                    }
                }
            }
            else if(gameStatus == 2)
            {
                if( statusTimer > 1.0f )
                    ChangeStatus(3);
            }
            else if(gameStatus == 3)
            {
                PlaySound(pasosSound);

                // Move is called every frame until it reports that the piece has arrived.
                if(actPlayer.Move(false))
                    ChangeStatus(4);
            }
            else if( gameStatus == 4)
            {
                PlaySound(pasosSound);

                if( statusTimer > 1.0f )
                    ChangeStatus(5);
            }
            else if( gameStatus == 5)
            {
                // A click only counts once 1.2 seconds have passed since the card was shown.
                if (Input.GetButtonDown("Fire1") && statusTimer > 1.2f  )
                    ChangeStatus(6);
            }
            else if( gameStatus == 6 )
            {
                if( statusTimer > 1.2f )
                {
                    ChangePlayer();
                    ChangeStatus(8);
                }
            }
            else if(gameStatus == 7)
            {
                if(Input.GetButtonDown ("Fire1"))
                    ChangeStatus(6);
            }
		}
	}
	
	/// <summary>
	/// Every state change goes through this method, so statusTimer and previousStatus always
	/// describe the state just entered.
	/// </summary>
	public virtual void ChangeStatus( int newStatus )
	{
        previousStatus = gameStatus;
        gameStatus = newStatus;
        statusTimer = 0;

        switch (newStatus)
        {
            case 0:
                ChangeToDoText(" Te toca " + actPlayer.playerName);
                GameObject.FindGameObjectsWithTag ("MainCamera")[0].GetComponent<CamController>().mustFollow = false;
                GameObject.Find("PlayerScorer").GetComponent<PlayerScorer>().ChangeImages();
                helpTimer = 5.0f;
                break;
            case 1:
                ChangeToDoText(" rolling ");
                break;
            case 2:
            case 3:
                // Both entries compute the target from the current cell. For example, cell 10 with
                // dice 3 and 4 gives 17, which is passed with maxCasillas and saved to DataMover
                // as wantedCas.
                int objetivo = actPlayer.playerCell + (rand_1 + rand_2);
                actPlayer.SetWantedCasilla(objetivo, maxCasillas);
                dataMover.ChangePosition(actPlayer.wantedCas);
                break;
            case 4:
                ChangeToDoText(" Moviendo ");         
                break;
            case 5:
                // If DataMover reports pieces on the target cell, the piece steps one more cell
                // and walks again through state 3. For example, with cells 17 and 18 occupied, the
                // piece ends on 19 after two penalties and the card shows +2.
                if (dataMover.GetCellPlayerCount(actPlayer.wantedCas) > 0)
                {
                    //Penalty 1, +:(
                    rand_1 = 1;
                    rand_2 = 0;
                    ShowPenaltyAdvice();
                    ChangeStatus(3);
                }
                else
                {
                    // The steps are set to zero after the card is shown, so any later target
                    // computation this turn adds nothing.
                    if(IsFirstPass())
                    {
                        StartCoroutine( ShowCard() );
                        ChangeToDoText( " Casilla " + actPlayer.wantedCas );
                        rand_1 = 0;
                        rand_2 = 0;
                    }
                }
                break;
            case 6:
                if(IsFirstPass())
                    StartCoroutine( HideCard() );
                break;
            case 7: //Game Over
                ChangeToDoText( actPlayer.playerName + " ha " + (dataMover.isWinner ? " ganado" : " perdido" )  );
                break;
            case 8:
                // The camera follows again and state 0 is entered one second later through Invoke.
                GameObject.FindGameObjectsWithTag ("MainCamera")[0].GetComponent<CamController>().mustFollow = true;
                Invoke("ChangeToStatus0", 1);
                break;
            default: break;
        }
	}
    private void ChangeToStatus0()
    {
        ChangeStatus(0);
    }
	
	public virtual void StartGame()
	{
        helpSprite.enabled = false;
        // Gives the first turn a longer delay before the help sprite appears than the 5 seconds
        // used afterwards.
        helpTimer = 15.0f;

        weatherObj = GameObject.Find ("Weather");
        weatherObj.SendMessage ("SetCurrentWeather", 0);
        
        QuitPenaltyAdvice();
        
        dataMover = GameObject.Find ("DataMover").GetComponent<DataMover>();

        int playerSkin = -1;
        GameObject ob = null;
        // A stored GameRunning flag resumes the saved game: turn, player count, pieces and cells
        // come from DataMover instead of GameData.
        if(PlayerPrefs.GetInt("GameRunning") > 0)
        {
            Debug.Log("GAME CONTINUE");
            turno = dataMover.GetTurn();
            gameStatus = 0;
            players = dataMover.GetPlayerAmount();
            for(int i = 0; i < players; i++)
            {
                // The saved ids index both the ficha prefabs and the player ids in the players XML.
                playerSkin = dataMover.GetPlayerId(i);
                ob = (GameObject)Instantiate( ficha[playerSkin], this.transform.position, this.transform.rotation );
                ob.GetComponent<PlayerController>().playerName = getPlayerNameFromXML( playerSkin );

                //Select who will the camera follow

                if(i == turno)
                {
                    Camera.main.GetComponent<CamController>().target = ob.transform;
                    actPlayer = ob.GetComponent<PlayerController>();
                }
                // Sets the saved cell as the target, then calls Move(true) to put the piece there
                // straight away.
                ob.GetComponent<PlayerController>().SetWantedCasilla( dataMover.GetPlayerCasilla(i), maxCasillas);
                ob.GetComponent<PlayerController>().Move(true);
                player[i] = ob;
            }
        }
        else
        {
            gameStatus = 0;
            turno = 0;
            Debug.Log("STARTING WITH PLAYER " + turno);
            dataMover.ChangeTurn(turno);
            
            players = GameData.players;
            
            for(int i = 0; i < players; i++)
            {   
                playerSkin = GameData.playerIds[i];

                ob = (GameObject)Instantiate( ficha[playerSkin], this.transform.position, this.transform.rotation );

                ob.GetComponent<PlayerController>().playerName = getPlayerNameFromXML( playerSkin );
                
                //Select who will the camera follow
                
                if( i == turno)
                {
                    Camera.main.GetComponent<CamController>().target = ob.transform;
                    actPlayer = ob.GetComponent<PlayerController>();
                }            
                
                // A new game starts every piece on cell 0, at a random x and z inside the bounds
                // of the margin object.
                ob.GetComponent<PlayerController>().SetWantedCasilla( 0, maxCasillas);
                ob.GetComponent<PlayerController>().PlaceInStart( new Vector2( Random.Range(initalPositionMargins.renderer.bounds.min.x, initalPositionMargins.renderer.bounds.max.x), Random.Range(initalPositionMargins.renderer.bounds.min.z, initalPositionMargins.renderer.bounds.max.z) ) );
                player[i] = ob;
            }
            // Records the player count and ids in DataMover so the game can be resumed.
            dataMover.InitGameStatus( players, GameData.playerIds );

            IntroGame();
        }
	
        // Hides the card and applies any teleport on the current player's cell.
        StartCoroutine( HideCard() );

        // Shows the x2 indicator in exactly the case where Update doubles the dice.
        x2dice.renderer.enabled = (players > 8);
    }

    public void RealStart()
    {
        // Once set, the next StartGame resumes from DataMover instead of starting fresh. IntroGame
        // sets it one second after a new game begins.
        PlayerPrefs.SetInt("GameRunning", 1);
        Debug.Log("GAME STARTED");
    }

    public virtual void IntroGame()
	{
        Invoke("RealStart", 1);
	}

	/// <summary>
	/// Called from ShowCard when the current player reaches the last cell.
	/// </summary>
	public virtual void EndGame()
	{
        PlaySound( ganadorSound );
        actPlayer.MoveWin( new Vector3(0.7190956f, 0.05859333f, 0.2559078f) );
        Debug.Log("Game ENDED ");

        ShowEnding();
	}
	
	public virtual void ShowPenaltyAdvice()
	{
        pentaltyText.SetActive(true);
		// Uses the second AudioSource on this object, so the object needs at least two. The clip
		// check is the same as in PlaySound.
		AudioSource penaltyAdviceSound = GetComponents<AudioSource>()[1];
		if ( (null != penaltyAdviceSound.clip && !penaltyAdviceSound.clip.Equals(tragar)) || !penaltyAdviceSound.isPlaying ) 
		{
			penaltyAdviceSound.clip = tragar;
			penaltyAdviceSound.Play();
		}
		// Hides the penalty text one second later.
		Invoke("QuitPenaltyAdvice", 1);
        penaltyCount++;
	}
	
	public virtual void QuitPenaltyAdvice()
	{
		pentaltyText.SetActive(false);
	}

    /// <summary>
    /// Reloads the "players" text resource on every call. It returns the second child of the first
    /// player element whose first child's text equals the id, or "Anonimous" if none match.
    /// </summary>
    public virtual string getPlayerNameFromXML(int playerId)
    {
        XmlDocument xmlDoc = new XmlDocument();
        // A null resolver means the document loads without resolving any external resources.
        xmlDoc.XmlResolver = null;
        
        TextAsset txtString = (TextAsset) Resources.Load("players",typeof(TextAsset));
        xmlDoc.LoadXml(txtString.text);
        
        XmlNodeList players = xmlDoc.GetElementsByTagName("player");
        
        int playerCount = players.Count;
        for(int i = 0;i < playerCount;i++){
            XmlNodeList childNodes = players.Item(i).ChildNodes;
            if( playerId.ToString() == childNodes[0].InnerText)
                return childNodes[1].InnerText;
        }
        return "Anonimous";
    }
    
    public virtual IEnumerator ShowCard()
	{
        // Landing on the last cell ends the game instead of showing a card.
        if (actPlayer.playerCell == maxCasillas-1){
            EndGame();
            yield break;
        }

        // Reads the cell's data from the Mission on the first object tagged "Tablero". The cell's
        // type selects the card material.
        Casilla casilla = (Casilla)GameObject.FindGameObjectsWithTag("Tablero")[0].GetComponent<Mission>().tablero[ actPlayer.playerCell ];
		
		
        casImageBack.transform.localPosition = new Vector3(0.005076773f, 0.25f, 0.155467f);
        casImageBack.renderer.material = carMaterials[casilla.type];
		casImageBack.SetActive(true);
		casImageTitle.renderer.enabled = true;
		casImageText.renderer.enabled = true;

		casImageText.text = casilla.text;
		casImageTitle.text = casilla.nombre;
		casImagePenaltyText.text = "+" + penaltyCount;

        // The card starts at y 0.25 and slides down into view over one second.
        LeanTween.moveLocal(this.casImageBack.gameObject, new Vector3(0.005076773f, -0.003979385f, 0.155467f), 1.0f, new Hashtable {{"ease", LeanTweenType.easeInOutQuad}});

        PlaySound( tarjetaEntradaSound );
        
        yield return new WaitForSeconds( 1 );
    }
	
	public virtual IEnumerator ShowEndingCard()
	{
		// The delay gives the win move and ending effect time to play before the card appears.
		yield return new WaitForSeconds( 6 );

        casImageBack.transform.localPosition = new Vector3(0.005076773f, 0.25f, 0.155467f);
        casImageBack.renderer.material = carMaterials[3];
		casImageBack.SetActive(true);
		casImageTitle.renderer.enabled = true;
		casImageText.renderer.enabled = true;

        string title = null;
        string text = null;

        string suffix = PlayerPrefs.GetString("LangSuffix");

        if (suffix == "en")
        {
            title = "You win bro";
            text = "Do the the victory dance!!";
        }
        else if (suffix == "eu")
        {
            title = "---";
            text = "---";
        }
        else if (suffix == "es")
        {
            title = "Tu ganas!!";
            text = "¡¡Haz baile de la victoria!!";
        }
        else
        {
            title = "---";
            text = "---";
        }

        casImageTitle.text = title;
        casImageText.text = text;
        casImagePenaltyText.text = "+:)";
		
		LeanTween.moveLocal(this.casImageBack.gameObject, new Vector3(0.005076773f, -0.003979385f, 0.155467f), 1.0f, new Hashtable {{"ease", LeanTweenType.easeInOutQuad}});

        PlaySound( tarjetaEntradaSound );
		
		yield return new WaitForSeconds( 2 );
		
		// Checks for a click every frame. Restart reloads the scene, which ends this loop.
		while(true)
		{
            if (Input.GetMouseButtonDown(0))
				Restart();
			yield return null;
		}
	}

    /// <summary>
    /// Moves the piece, makes the destination its wanted cell and saves it, so the state machine
    /// and saved data match.
    /// </summary>
    public virtual void Teleport(int _to)
    {
        Debug.Log("Teleporting");
        actPlayer.Teleport(_to);

        actPlayer.SetWantedCasilla(_to, maxCasillas);
        dataMover.ChangePosition(actPlayer.wantedCas);

        PlaySound( volverAlPrincipioSound );
    }
    public virtual IEnumerator HideCard()
	{
        // The check lets StartGame's call do nothing before any player exists.
        if(actPlayer)
        {
            Casilla casilla = (Casilla)( (Mission)GameObject.FindObjectOfType(typeof(Mission)) ).tablero[ actPlayer.playerCell ];
		
    		// A negative teleportTo means the cell does not teleport. Otherwise the jump happens
    		// before the card slides away.
    		if( casilla.teleportTo >= 0)
            {
                Debug.Log("Is teleporting: " + casilla.teleportTo);
    			Teleport( casilla.teleportTo );
            }
		    PlaySound( tarjetaEntradaSound );

            LeanTween.moveLocal(this.casImageBack.gameObject, new Vector3(0.005076773f, 0.25f, 0.155467f), 1.0f, new Hashtable {{"ease", LeanTweenType.easeInOutQuad}});

            yield return new WaitForSeconds(1);
            casImageTitle.renderer.enabled = false;
            casImageText.renderer.enabled = false;
            // The texts and card are hidden only after the one-second slide finishes.
            casImageBack.SetActive(false);
        }
    }

	public virtual void ShowEnding()
	{
        // Stops the state machine before the ending card starts.
        ended = true;
        endEffect.Play();
        PlaySound( endingSound );
		
		StartCoroutine( ShowEndingCard() );
	}

	public virtual void Restart()
    {
    	Application.LoadLevel(2);
	}
	
	public virtual void SaveAndExit()
	{
        Application.LoadLevel(3);
	}
	
	public virtual void ChangeToDoText(string _newText)
	{
        if (toDoText)
			toDoText.text = _newText;
	}

    public virtual void PlaySound(AudioClip sound)
    {
        AudioSource _audioSource = GetComponent<AudioSource>();
        // Restarts only if a different clip is loaded or nothing is playing. This lets states 3
        // and 4 call it every frame without restarting the footsteps.
        if ((null != _audioSource.clip && !_audioSource.clip.Equals(sound)) || !_audioSource.isPlaying )
        {
            _audioSource.clip = sound;
            _audioSource.Play();
        }
    }

    public virtual void StopSound()
    {
        AudioSource _audioSource = GetComponent<AudioSource>();
        _audioSource.Stop();
    }

    public void LateUpdate()
    {
        // Keeps this object at the camera position each frame, and StartGame places new pieces at
        // this object's position.
        this.transform.position = Camera.main.transform.position;
    }
}
