//all import for file
/*====================== LIBRERIE ===============*/
using System.Collections; // funzionalità per lavorare con Array e altre tipologie di struttura dati (List, Stack, Queue, ecc)
using System.Collections.Generic;
using UnityEngine; // all'interno ho tutte le librerie che servono per lavorare in Unity
using UnityEngine.UI;// funzionalità per l'interfaccia tra codice e il canvas di unity
using UnityEngine.SceneManagement; // all'interno della libreria ho tutte le funzionalità necessarie per caricare una scena
using UnityEditor;
using TMPro; // importo per textmeshpro

/// <summary>
/// One instance survives scene loads and carries the score across levels. Copies found in Awake
/// remove themselves.
/// </summary>
public class GameStatus : MonoBehaviour
/* ============ class GameStatus =============== */
{
/*====================== variabili globali===============*/

/*====================== Variabili Inizializzate ===============*/
  
   // metodo per tenere il conteggio del punteggio
   public int score = 0;

      public int incrementoScoreOld;

   // var punteggio text
   [SerializeField] TextMeshProUGUI scoreText;
   public TextMeshProUGUI levelText;
   public TextMeshProUGUI maxText;

    // var punteggio massimo
    public int maxPunti;

   public SceneLoader sceneLoader;

   public Slider SliderVelocity;

   [SerializeField] [Range(0.1f, 2f)] public float velocityGame = 1f;

    public static int incrementoScore = 10;


    /*====================== metodo Awake ===============*/
    private void Awake() 
    {
        // The count includes this object, so more than one means an instance from an earlier scene
        // already exists.
        int gameStatusCount = FindObjectsOfType<GameStatus>().Length;

        sceneLoader = FindObjectOfType<SceneLoader>();

        if(gameStatusCount > 1)
        {   
          if(sceneLoader.isAutoPlayEnabled == 0)
            {
              // An inactive object does not run Start, so the copy cannot reset the speed before
              // Destroy takes effect at frame end.
              gameObject.SetActive(false);
              Destroy(gameObject);
            }
            else
            { 
              // distruggo
              Destroy(gameObject);
            }
            
        }
        else
        {
            DontDestroyOnLoad(gameObject);
        }
    }

    /*======================fine metodo Awake ===============*/

    /*======================Metodo Start ===============*/
    private void Start() 
    {

      Debug.Log("START GAME STATUS");

      // Start runs once for the kept instance, so each new game begins at speed 1. This needs an
      // object named SliderVelocity in that scene.
      velocityGame = 1f;
      GameObject.Find("SliderVelocity").GetComponent<Slider>().value = velocityGame;
      Slider_Changed(velocityGame);
    }
     
    // Update is called once per frame
    void Update()
    {
    }

    /*======================metodi ===============*/
    public void ResetGame()
    {
        Destroy(gameObject);
        Debug.Log("DESTROY OBJECT");
    }

    /* metodo per la function totalScore */
    public void scoreTotal()
    {
        // Each block adds the current increment, so at speed 1.5 a block is worth 15 points.
        score = score + incrementoScore ;
        // maxPunti always mirrors score, and it is the value SaveMax writes.
        maxPunti = score; 
        scoreText.text = "Punti: " + score ;
    }
   
    public void Slider_Changed(float newValue)
    {
        velocityGame = newValue;
        // The cast truncates: speed 0.25 gives 2 points. The inspector range 0.1 to 2 gives 1 to
        // 20 points.
        incrementoScore = (int)(velocityGame * 10);
        // timeScale speeds up or slows down physics and timed updates for the whole game.
        Time.timeScale = velocityGame;
    }
    
} /*= fine classe GameStatus ===============*/
