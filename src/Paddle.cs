/*====================== LIBRERIE ===============*/
using System.Collections; // funzionalità per lavorare con Array e altre tipologie di struttura dati (List, Stack, Queue, ecc)
using System.Collections.Generic;
using UnityEngine; // all'interno ho tutte le librerie che servono per lavorare in Unity

public class Paddle : MonoBehaviour
{
/*==================== variabili globali ========================= */
// config parameter
  [SerializeField] private float screenWidthInUnits = 16f; /*IMPORTANTE su Screen per dimensione  16:9 (IMPORTANTE SUL WSIZE 16 è L'ALLARGAMENTO DELL'OGGETTO  */ 
  /// <summary>
  /// These limits let the paddle reach half a unit past the 0 to 16 range the mouse maps to.
  /// </summary>
  [SerializeField] private float minX = -0.5f;  // var minima per simulazione del muro
  [SerializeField] private float maxX = 16.5f; // var massima per simulazione del muro
  // cached reference
  Ball ball;
  SceneLoader sceneLoader;
    
/* =========== start metodo ============= */
    // Start is called before the first frame update
    void Start()
    {
        
        ball = FindObjectOfType<Ball>();
        sceneLoader = FindObjectOfType<SceneLoader>();

        Debug.Log("Start PADDLE"); 
    }

    /* =========== Update metodo ============= */
    // Update is called once per frame
    void Update()
    {
        //basato sulle coordinate X
       // creo la variabile per il paddle
       Vector2 paddlePos = new Vector2 (transform.position.x, transform.position.y); // so  var per valori in 2d

       // calcolo posizione in x del paddle limitata ai muri
       paddlePos.x = Mathf.Clamp(GetXPos(), minX, maxX);

       transform.position = paddlePos;

      // Every scene with a paddle polls Escape, so the game can be quit from any level.
      OnExitOnBack();
      
    }
/*============= metodi ==================*/
    // core logic

    // metodo per restituire la posizione del Mouse
    public float GetXPos()
    {
        // In demo mode the paddle copies the ball's x, so it stays under the ball except where the
        // clamp stops it.
        if(sceneLoader.isAutoPlayEnabled == 1)
        {
          return ball.transform.position.x;
        } 
        else
        {
          // This maps pixels to world units: on a screen 1920 pixels wide, a mouse at 960 gives 8,
          // the middle of 16 units.
          return Input.mousePosition.x / Screen.width*screenWidthInUnits;
        }
    }

    // metodo per chiudere app
    public void OnExitOnBack()
    {
      if (Input.GetKeyDown(KeyCode.Escape))
      {
            Application.Quit();
      }
    }

}
