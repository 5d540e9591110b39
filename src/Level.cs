//all import for file
/*====================== LIBRERIE ===============*/
using System.Collections; // funzionalità per lavorare con Array e altre tipologie di struttura dati (List, Stack, Queue, ecc)
using System.Collections.Generic;
using UnityEngine; // all'interno ho tutte le librerie che servono per lavorare in Unity
using UnityEngine.SceneManagement; // all'interno della libreria ho tutte le funzionalità necessarie per caricare una scena


public class Level : MonoBehaviour
{
    // config parameter
    [SerializeField] int breakableBlocks; // serializzato perchè devo vedere la variabile
    SceneLoader sceneLoader;

    // Start is called before the first frame update
    void Start()
    {
       
        sceneLoader = FindObjectOfType<SceneLoader>();
    }

   /// <summary>
   /// Each Breakable block registers itself from its own Start, so the count grows as the scene's
   /// blocks start up.
   /// </summary>
   public void CountBlocks()
   {
       breakableBlocks++;
   }

    public void BlockDestroyed()
    {
        breakableBlocks--;

        // When the last block goes, normal play advances one build index, while demo mode always
        // jumps to build index 6.
        if (breakableBlocks <= 0 && sceneLoader.isAutoPlayEnabled == 0)
        {
        sceneLoader.LoadNextScene();
        }
        else if(breakableBlocks <= 0 && sceneLoader.isAutoPlayEnabled == 1)
        {
        SceneManager.LoadScene(6);
        }
      
    }
}
