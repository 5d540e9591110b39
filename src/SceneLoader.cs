//all import for file
/*====================== LIBRERIE ===============*/
using System.Collections; // funzionalità per lavorare con Array e altre tipologie di struttura dati (List, Stack, Queue, ecc)
using System.Collections.Generic;
using UnityEngine; // all'interno ho tutte le librerie che servono per lavorare in Unity
using UnityEngine.SceneManagement; // all'interno della libreria ho tutte le funzionalità necessarie per caricare una scena
using UnityEditor;
using System.IO;
using TMPro; // importo per textmeshpro
using System;


public class SceneLoader : MonoBehaviour
{
    /// <summary>
    /// This flag is 1 in demo mode and 0 otherwise. Paddle, Level and GameStatus branch on it.
    /// </summary>
    public int isAutoPlayEnabled = 0;
    public int currentSceneIndex;

    public int scoreTotalNew;
    
    // cached reference
       public GameStatus gameStatus;
       public Paddle paddle;
       public Ball ball;

    // Variabile globale nomeFile
    public static string nomeFile = "Dati2.txt";
    
    private void Awake() 
    {
      
    }
    // =================== metodi della classe =====================//
    public void Start()
    {
        
        paddle = FindObjectOfType<Paddle>();
        ball = FindObjectOfType<Ball>();
        
        gameStatus = FindObjectOfType<GameStatus>();
        Debug.Log("START SCENE LOADER");
        // LoadMax creates the file holding "0" if it is missing, so the first run shows "Record:
        // 0".
        gameStatus.maxText.text = "Record: " + LoadMax();

        
    }
    // Update is called once per frame
    void Update()
    {
   
    }
    
     // metodo per chiudere app
    public void QuitGame()
    {
    
            Application.Quit();
    }

    // medodo per cambiare la scena
    public void LoadNextScene()
    {
        currentSceneIndex = SceneManager.GetActiveScene().buildIndex;

        currentSceneIndex++;
        // LoadScene completes after this frame, so the code below still runs while the old scene
        // is loaded.
        SceneManager.LoadScene(currentSceneIndex); // metodo per caricare la scena

        // Difficolta Level 1
        if(currentSceneIndex == 1 && isAutoPlayEnabled == 1)
        {
            gameStatus.levelText.text = "Level:1";
            gameStatus.maxText.text = "Record: " + LoadMax();
            Debug.Log("SceneIndex = 1");
            Debug.Log("GAMESTATUSSCORE" + gameStatus.score);
        } else if (currentSceneIndex == 2)
        {
          gameStatus.levelText.text = "Level:1";
          gameStatus.maxText.text = "Record: " + LoadMax();
          Debug.Log("SceneIndex = 2");
        }
        else if (currentSceneIndex == 3)
        {
          gameStatus.levelText.text = "Level:2";
          gameStatus.maxText.text = "Record: " + LoadMax();
          Debug.Log("SceneIndex = 3");
        }
        else if (currentSceneIndex == 4)
        {
          gameStatus.levelText.text = "Level:3";
          gameStatus.maxText.text = "Record: " + LoadMax();
          Debug.Log("SceneIndex = 4");
        }
        else if (currentSceneIndex == 5)
        {
          gameStatus.levelText.text = "Level:4";
          gameStatus.maxText.text = "Record: " + LoadMax();
          Debug.Log("SceneIndex = 5");
        }
        else 
        {
           // metodo per resettare il text
           gameStatus.levelText.text = "Level:";

           Debug.Log("SceneIndex = 6");
           // Funzionalità per vedere punteggio massimo
            scoreTotalNew = gameStatus.score;
            Debug.Log("SCORE TOTAL NEW START SCENA: " + scoreTotalNew);

            string max = LoadMax();    
            Debug.Log("MAX PUNTI: " + max);
            
            // Int32.Parse throws if the first line is not a whole number. An empty file makes
            // ReadLine return null.
            int maxInt = Int32.Parse(max);

            Debug.Log("MAX PUNTI MAXINT: " + maxInt);
            
            if (scoreTotalNew > maxInt)
            {
             
              // This saves maxPunti, which scoreTotal keeps equal to score, so it is the same
              // value just compared.
              SaveMax(gameStatus.maxPunti);

              gameStatus.maxText.text = "Record: " + scoreTotalNew;

              // output console
              Debug.Log("MAGGIORE");
            }
            else 
            {
               // carico il max metodo
              gameStatus.maxText.text = "Record: " + LoadMax();
            }

            Debug.Log("PUNTEGGIO MASSIMO: " + gameStatus.score);
        }
    } 

    // metodo lanciare nuova schermata
    public void LoadNextSceneNew()
    {
      // This always starts from 1 and adds one, so it loads build index 2 whatever scene is
      // active.
      currentSceneIndex = 1 ;

      currentSceneIndex++;
      SceneManager.LoadScene(currentSceneIndex); // metodo per caricare la scena

      if(currentSceneIndex == 1 && isAutoPlayEnabled == 1)
        {
            gameStatus.levelText.text = "Level:1";
            gameStatus.maxText.text = "Record: " + LoadMax();
            Debug.Log("SceneIndex = 1");
            Debug.Log("GAMESTATUSSCORE" + gameStatus.score);
        } else if (currentSceneIndex == 2)
        {
          gameStatus.levelText.text = "Level:1";
          gameStatus.maxText.text = "Record: " + LoadMax();
          Debug.Log("SceneIndex = 2");
        }
        else if (currentSceneIndex == 3)
        {
          gameStatus.levelText.text = "Level:3";
          gameStatus.maxText.text = "Record: " + LoadMax();
          Debug.Log("SceneIndex = 3");
        }
        else if (currentSceneIndex == 4)
        {
          gameStatus.levelText.text = "Level:4";
          gameStatus.maxText.text = "Record: " + LoadMax();
          Debug.Log("SceneIndex = 4");
        }
        else 
        {
           // metodo per resettare il text
           gameStatus.levelText.text = "Level:";
           Debug.Log("SceneIndex = 5");
           // Funzionalità per vedere punteggio massimo
           scoreTotalNew = gameStatus.score;
         
            Debug.Log("SCORE TOTAL NEW START SCENA: " + scoreTotalNew);
            string max = LoadMax();    
            Debug.Log("MAX PUNTI: " + max);
            
            int maxInt = Int32.Parse(max);

            Debug.Log("MAX PUNTI MAXINT: " + maxInt);
            
            if (scoreTotalNew > maxInt)
            {
              SaveMax(gameStatus.maxPunti);
              gameStatus.maxText.text = "Record: " + scoreTotalNew;
              // output console
              Debug.Log("MAGGIORE");
            }
            else 
            {
               // carico il max metodo
              gameStatus.maxText.text = "Record: " + LoadMax();
              
            }

            Debug.Log("PUNTEGGIO MASSIMO: " + gameStatus.score);      
        }
    }

    // metodo per cambiare la scena
    public void LoadStartScene()
    {
      
      // The persistent GameStatus is destroyed so the next game builds a new one with score 0. The
      // find still sees the old scene's objects because the load completes later.
      SceneManager.LoadScene(0);   // metodo per caricare la scena
      
      FindObjectOfType<GameStatus>().ResetGame(); // quando ritorno in star vado a distruggere l'oggetto
      // Returning to the menu always turns demo mode off.
      isAutoPlayEnabled = 0;
    }
    
    /*================ funzionalità scrittura max punti in un file .txt =======*/
    
    // metodo per salvare nel max spinta in file.txt
    public void SaveMax( int max )
    {  
        // metodo per salvare
        string path = Path.Combine(Application.persistentDataPath, nomeFile);// Salva il file con path
        // medodo FileStream
        StreamWriter writer = new StreamWriter(path);
        writer.WriteLine(max.ToString());
        writer.Close();
    }
    
    // metodo score max
    public string LoadMax()
    {
      // variabile per locate file
       string path = Path.Combine(Application.persistentDataPath, nomeFile);

       // controllo se il file esiste
       if(File.Exists(path))
       {   
           // file esiste, posso aprire
         StreamReader reader = new StreamReader(path); // apro file in lettura

         // leggo e carico la prima linea del file

         string valore = reader.ReadLine();
         reader.Close();
         return valore;
       }
       else // vuol dire che non c'è il file
       {
         // A missing file is created holding "0", so later reads parse a valid number.
         StreamWriter writer = File.CreateText(path);
         writer.WriteLine("0");
         writer.Close();
         return "0";
       
       }

          
    }
    
    // metodo per resettare il Recorde
      public void ResetRecord()
      {
        string max = LoadMax();
        int maxInt = Int32.Parse(max);
        // Nothing is written when the record is already 0.
        if (maxInt >0)
        {
          Debug.Log("Esecuzione function Reset");
          SaveMax(0);
          gameStatus.maxText.text = "Record: " + LoadMax();
        }
      }

    
    // metodo per attivare demo
    public void DemoOn()
    {
       // The flag is set before loading build index 1, so that scene's Paddle and Level read demo
       // mode from the start.
       isAutoPlayEnabled = 1;
       SceneManager.LoadScene(1);
    }
}
