using UnityEngine;

public class Ball : MonoBehaviour
{

	//config params
		[SerializeField] private float xPush = 2f;
		[SerializeField] private float yPush = 15f;
		[SerializeField] Paddle paddle1;
		[SerializeField] AudioClip[] ballSounds;
		[SerializeField] float randomfactor = 0.8f; 
	// para
		Vector2 paddleToBallVector;
		bool hasStarted = false;
		AudioSource myAudioSource;
		Rigidbody2D myRigidbody2D; // caching bn date per ottimizzazione

    // Start is called before the first frame update
    void Start()
        { 
            // The offset is taken once at start, so until launch the ball keeps this same gap from
            // the paddle wherever the paddle moves.
            paddleToBallVector = transform.position - paddle1.transform.position;
            myAudioSource = GetComponent<AudioSource>();
            myRigidbody2D = GetComponent<Rigidbody2D>();
        }
    // Update is called once per frame
    void Update()
    {
        
        if(!hasStarted)
        {
            LockBallToPaddle();
            LaunchOnMouseClick();
        }
    }

    //METODI
    private void LockBallToPaddle()
    {
        Vector2 paddlePos = new Vector2(paddle1.transform.position.x, paddle1.transform.position.y);
        transform.position = paddlePos + paddleToBallVector;
    }
    // metodo per lanciare la pallina
    private void LaunchOnMouseClick()
    {
        if(Input.GetMouseButtonDown(0))
        {
            hasStarted = true;
            GetComponent<Rigidbody2D>().velocity = new Vector2(xPush, yPush);
        }
    }
    // metodo per le collisioni della pallina
    private void OnCollisionEnter2D(Collision2D collision)
    {
        // Each axis gains between 0 and randomfactor per contact, at most 0.8 with the default, so
        // bounces vary slightly.
        Vector2 velocityTweak = new Vector2(Random.Range(0f, randomfactor), Random.Range(0f, randomfactor));
        // Before launch the ball rides the paddle, so contacts then neither play a sound nor
        // change its velocity.
        if(hasStarted)
        {
            // ballSounds needs at least one clip; the int overload of Random.Range never returns
            // its upper bound.
            AudioClip clip = ballSounds[Random.Range(0, ballSounds.Length)];
            myAudioSource.PlayOneShot(clip);
            myRigidbody2D.velocity += velocityTweak;
        }
    }
}
