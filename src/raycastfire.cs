using UnityEngine;

public class raycastfire : MonoBehaviour
{
	public float inaccuracy;
	public float damage;
	public float range;
	public float force;
	public int projectilecount;

	// Each ray leaves along forward, turned at random by up to inaccuracy; a hit gets Damage and a push.
	public void fireMelee(){
		for(int i=0;i<projectilecount;i++){
			Vector3 direction=(transform.rotation*new Vector3((Random.value*2-1)*inaccuracy,(Random.value*2-1)*inaccuracy,1)).normalized;
			RaycastHit hit;
			if(Physics.Raycast(transform.position,direction,out hit,range)){
				hit.collider.SendMessage("Damage",damage,SendMessageOptions.DontRequireReceiver);
				if(hit.rigidbody!=null){
					hit.rigidbody.AddForce(direction*force);
				}
			}
		}
	}
}
