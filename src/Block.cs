//all import for file
/*====================== LIBRERIE ===============*/
using System.Collections; // funzionalità per lavorare con Array e altre tipologie di struttura dati (List, Stack, Queue, ecc)
using System.Collections.Generic;
using UnityEngine; // all'interno ho tutte le librerie che servono per lavorare in Unity
using UnityEngine.SceneManagement; // all'interno della libreria ho tutte le funzionalità necessarie per caricare una scena

public class Block : MonoBehaviour

/* ============ class Block =============== */
{
/*====================== variabili globali===============*/

    [SerializeField] AudioClip breakSound;
    [SerializeField] GameObject blockSparklesVFX;
    // array dei vari sprite del blocco
    [SerializeField] Sprite[] hitSprites;
    Level level;
    //punteggio totale
    GameStatus gameStatus;

    // serializzo var timesHit
    [SerializeField] int timesHit;

    /* ============ start =============== */
    void Start()
    {
        CountBreakableBlocks();
    }

    /// <summary>
    /// Only blocks tagged "Breakable" are counted, so other blocks never hold up the end of a
    /// level.
    /// </summary>
    private void CountBreakableBlocks()
    {
        level = FindObjectOfType<Level>();
        if(tag == "Breakable")
        {
            level.CountBlocks();
        }
    }

    // OnCollisionEnter2D distrugge 
    private void OnCollisionEnter2D(Collision2D collision) 
    {
        if(tag == "Breakable")
        {
            HandleHit();
        }  
    }

    // metodo per gestire le collisioni
    private void HandleHit()
    {
        // metodo per gestire gli hit dei blocchi
        timesHit++;
        // A block takes one hit per damage sprite plus a final one. With two sprites, the third
        // hit destroys it.
        int maxHits = hitSprites.Length + 1;
        if (timesHit >= maxHits) 
        {
            DestroyBlock();
        }
        else
        {
            ShowNextHitSprite();
        }
    }
    
    // metodo per mostrare lo sprite successivo del blocco
    private void ShowNextHitSprite()
    {
        // After the first hit timesHit is 1, so index 0 is the first damage sprite. The index
        // stays below hitSprites.Length because the last hit destroys the block instead.
        int spriteIndex = timesHit - 1;
        if (hitSprites[spriteIndex] != null )
        {
            GetComponent<SpriteRenderer>().sprite = hitSprites[spriteIndex];
        }
        else
        {
            Debug.LogError("Block sprite is missing from array" + gameObject.name);
        }
    }

    // metodo distruzione blocco
    private void DestroyBlock()
    {
        Debug.Log("DESTROYBLOCK: ");
        gameStatus = FindObjectOfType<GameStatus>();
        // The score is raised before BlockDestroyed, which can load the next scene and read the
        // score for the record.
        gameStatus.scoreTotal();
        Destroy(gameObject);
        level.BlockDestroyed();
        // Destroy only takes effect at the end of the frame, so transform is still readable here
        // for placing the sparkles.
        TriggerSparklesVFXAndSound();
    }

    private void TriggerSparklesVFXAndSound()
    {
        AudioSource.PlayClipAtPoint(breakSound,Camera.main.transform.position);
        GameObject sparkles = Instantiate(blockSparklesVFX, transform.position, transform.rotation);
        Destroy(sparkles, 1f);
    }

    
} /* ============ end class Block =============== */
