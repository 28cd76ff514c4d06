 /*
  * Moves the player's Rigidbody2D each physics step from a stored movement vector and offers a
  * direct teleport. The vector is clamped to length 1 and scaled by movementSpeed units per
  * second, so diagonal input is no faster than straight input.
  */
 using UnityEngine;

 namespace WELVAZA
 {
   public class PlayerMovementManager : MonoBehaviour
   {
     public float movementSpeed = 2f;
     
     private Vector2 _currentMovement = Vector2.zero;

     private GameObject player;

     private Rigidbody2D rbody;

     void Start()
     {
       player = Utils.GetPlayer();
       rbody = player.GetComponent<Rigidbody2D>();
     }
    
     void FixedUpdate()
     {
       Vector2 position = rbody.position;

       // For example, (1,1) has length about 1.41 and is cut to about (0.71,0.71); at speed 2 and
       // a 0.02 s step, that moves about 0.028 per axis.
       Vector2 clampedMovemenet = Vector2.ClampMagnitude(_currentMovement, 1.0f) * movementSpeed;
       
       Vector2 movement = position + clampedMovemenet * Time.fixedDeltaTime;

       rbody.MovePosition(movement);
     }
    
     public void Teleport(Vector3 worldPosition)
     {
       // Sets the transform and the Rigidbody2D position directly, bypassing
       // MovePosition interpolation.
       player.transform.position = worldPosition;
       rbody.position = worldPosition;
     }
   }
 }
