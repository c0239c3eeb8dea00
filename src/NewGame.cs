using UnityEngine;

public class NewGame : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}

    public void click()
    {
        // Reloads the active scene so every object starts a fresh round.
        Application.LoadLevel(Application.loadedLevel);
    }
}
