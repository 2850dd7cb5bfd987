/*
 * Keeps this object centered on the first player hero, shifted ahead in the direction the hero is
 * moving. Start captures the starting positions and fetches the hero. Each physics step then eases
 * the offset toward 0.6 times the hero's rigidbody velocity while keeping this object's own z.
 */
using UnityEngine;

public class FolowObjectHelper : MonoBehaviour
{
    public HeroBase heroPlayer1;
    private float lastPosX; 
    private float lastPosY; 

	public Vector3[] initTargetPos = new Vector3[2]; 
	public Vector3 initCurrPos = Vector3.zero;
    
    public void Init()
    {

    }
    
    // Use this for initialization
    void Start ()
    {
    
		initCurrPos = transform.position;

        // The hero must exist at Start, because UpdatePosition dereferences it on every
        // FixedUpdate.
        heroPlayer1 = MainGameController.GetPlayerHero(0);   
		initTargetPos[0] = heroPlayer1.transform.position;
		
        
    }
    private float curCameraDisplacement_x;
    private float curCameraDisplacement_x_velocity;

    private float curCameraDisplacement_y;
    private float curCameraDisplacement_y_velocity;  

    void FixedUpdate()
    {
        UpdatePosition();
    }
    
    public void UpdatePosition()
    {        
		// Without a rigidbody there is no velocity to read, so the position is left unchanged.
		if (heroPlayer1.gameObject.rigidbody == null) return;

        float x_speed = heroPlayer1.gameObject.rigidbody.velocity.x;
        float y_speed = heroPlayer1.gameObject.rigidbody.velocity.y;

        // Example: a hero x velocity of 10 gives a target offset of 6. SmoothDamp approaches it
        // with a 0.5 second smoothing time, and when the hero stops, the offset eases back to 0.
        curCameraDisplacement_x = Mathf.SmoothDamp(curCameraDisplacement_x, x_speed * 0.6F, ref curCameraDisplacement_x_velocity, 0.5f);
        curCameraDisplacement_y = Mathf.SmoothDamp(curCameraDisplacement_y, y_speed * 0.6F, ref curCameraDisplacement_y_velocity, 0.5f);


        transform.position = new Vector3(heroPlayer1.gameObject.transform.position.x + curCameraDisplacement_x, heroPlayer1.gameObject.transform.position.y + curCameraDisplacement_y, transform.position.z);

    }     
    
    
    
}
