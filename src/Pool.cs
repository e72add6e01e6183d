using UnityEngine;

public class Pool : MonoBehaviour {

	GameObject [] ObjectPool;
	GameObject ObjectToPool;

	/// <summary>
	/// Makes every copy up front, inactive. Calling again replaces the array.
	/// </summary>
	public void CreatePool(GameObject ObjectToPool, int numberOfObjects)
	{

		ObjectPool = new GameObject[numberOfObjects];
		this.ObjectToPool = ObjectToPool; //set this gameobect to the specified one
		
		for(int x = 0; x< ObjectPool.Length; x++){//instantiate all of objects and set them to inactive.
			ObjectPool[x] = Instantiate(ObjectToPool);
			ObjectPool[x].SetActive(false);
			
		}

	}

	/// <summary>
	/// Activates and returns the first inactive copy; deactivate it to give it back. A destroyed
	/// slot is refilled but not handed out on that pass. Returns null when all are active.
	/// </summary>
	public GameObject GetObject(){

		for(int i = 0; i < ObjectPool.Length; i++){

			//checks if poolObject is specified or exists
			if(ObjectPool[i]){

				//checks if it is inactive
				if(!ObjectPool[i].activeSelf){
					//if its inactive it will set it to active
					ObjectPool[i].SetActive(true); 
					return ObjectPool[i]; //return the gameObject set to active.
				}
				
				//if pool object does not exist
			}else{
				ObjectPool[i] = Instantiate(ObjectToPool);
				ObjectPool[i].SetActive(false);
				
			}

		
		}

		return null; //All PoolObjects are taken up.
	}
}
