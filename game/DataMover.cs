using UnityEngine;

[System.Serializable]
public class DataMover : MonoBehaviour {

	[System.NonSerialized]
	public static DataMover dataMover;
	public int playAmount;
	public int turn;
	private int _gameStatus;
	public int[] players;
	public int[] positions;
	public bool isWinner = false;
	int[] glasses;

	// Use this for initialization
	public virtual void  Awake () {

		// Only the first instance survives; later copies from reloaded scenes destroy themselves.
		if(dataMover == null){
			dataMover = this;
			DontDestroyOnLoad(gameObject);
		}else{
			if(dataMover != this)
				Destroy(gameObject);
		}
	}

	public virtual int GetGameStatus(){
		return _gameStatus;
	}

	public virtual void SetGameStatus(int gs){
		_gameStatus = gs;
	}
	
	public virtual void SaveWorldSatus(int _turn){
		turn = _turn;
	}

	public virtual void InitGameStatus(int _playAmount, int[] _players){
		playAmount = _playAmount;
		players = _players;
		turn = 0;
		// Positions and glasses are indexed by seat (turn order), while players holds the ids.
		positions = new int[playAmount];
		glasses = new int[playAmount];

		for(int r=0; r<playAmount;r++){
			positions[r] = 0;
			glasses[r] = 0;
		}
	}

	public virtual void Destroy(){
		Destroy(gameObject);
	}

	/***** METODOS PARA SIMPLIFICAR TRATO CON JUGADORES ****/

	// Añadir copas a un jugador
	public virtual void AddGlasses(int _id, int _amount){
		for(int i=0; i<playAmount;i++){
			// Looks up the seat by player id; an unknown id changes nothing.
			if(players[i] == _id){
				glasses[i]+= _amount;
				break;
			}
		}
	}

	// Cambiar el turno actual
	public virtual void ChangeTurn(object _turn){
		// Takes an object so any boxed numeric or numeric string can be passed.
		turn = System.Convert.ToInt32(_turn);
	}

	// Obtener el turno actual
	public virtual int GetTurn(){
		return turn;
	}

	// Obtener el numero de jugadores totales
	public virtual int GetPlayerAmount(){
		return playAmount;
	}

	// Obtener la casilla por ubicacion del jugador
	public virtual int GetPlayerCasilla(int _playerNumber){
		return positions[_playerNumber];
	}

	// Obtener el ID del jugador
	public virtual int GetPlayerId(int _playerNumber){
		return players[_playerNumber];
	}

	// Obtener el numero de jugadores en una casilla
	public virtual int GetCellPlayerCount(int cell){
		int m_count = 0;
		for(int i=0; i<positions.Length;i++){
			
			if(positions[i] == cell)
				m_count++;
		}
		// Counts the other players on that cell, assuming the caller is on it: 3 players there
		// give 2, an empty cell gives -1.
		return m_count-1;
	}

	// Cambiar la posicion del jugador actual
	public virtual void ChangePosition(int _newPos){
		// Moves the player whose seat equals turn.
		positions[turn] = _newPos;
	}
}
