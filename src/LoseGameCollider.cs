//all import for file
/*====================== LIBRERIE ===============*/
using System.Collections; // funzionalità per lavorare con Array e altre tipologie di struttura dati (List, Stack, Queue, ecc)
using System.Collections.Generic;
using UnityEngine; // all'interno ho tutte le librerie che servono per lavorare in Unity

public class LoseGameCollider : MonoBehaviour
{
    //cached reference
     public GameStatus gameStatus;
     public SceneLoader sceneLoader;
   
    void Start()
    {
        sceneLoader = FindObjectOfType<SceneLoader>();
        gameStatus = FindObjectOfType<GameStatus>();
    }


    // metodo per vedere se collide con LoseCollider
    private void OnTriggerEnter2D(Collider2D collision) 
    {
      // Any collider entering the trigger counts. It loads the next build index rather than a
      // fixed scene.
      sceneLoader.LoadNextScene();
           Debug.Log("Trigger");
     
    }
    
}
