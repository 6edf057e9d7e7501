/*
 * Shows up to six player heads in turn order. After 0.5 s it fades in and reads the player count
 * from DataMover. With fewer than six players it hides the unused head slots. Each shown slot gets
 * the sprite for the player id, starting from the current turn and wrapping past the last player
 * to 0.
 */
using UnityEngine;

public class PlayerScorer : MonoBehaviour
{
    public SpriteRenderer[] heads = new SpriteRenderer[6];
    public Sprite[] spriteSheet = new Sprite[16];
    private int maxItems = 6;
    private int totalPlayers = 16;
    
    public void Start()
    {
        Invoke("PrepareScorer",0.5f);
    }
    
    public void PrepareScorer()
    {
        GameObject.Find("Fader").GetComponent<sceneFade>().FadeIn(0.5f);
        totalPlayers = GameObject.Find("DataMover").GetComponent<DataMover>().GetPlayerAmount();
        if (totalPlayers < 6)
        {
            maxItems = totalPlayers;
            for (var i = totalPlayers; i <= 5; i++)
            {
                heads[i].enabled = false;
            }
        }
        ChangeImages();
    }
    
    public void ChangeImages()
    {
        for (int i = 0, j = GameObject.Find("DataMover").GetComponent<DataMover>().GetTurn(); i < maxItems; i++, j++)
        {
             if (j >= totalPlayers) j = 0;
             Debug.Log("COUNTER : "+i+" TURN: " +j);
             heads[i].sprite = spriteSheet[GameObject.Find("DataMover").GetComponent<DataMover>().GetPlayerId(j)];
        }   
    }  
    
}
