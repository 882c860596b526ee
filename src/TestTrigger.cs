using UnityEngine;

public class TestTrigger : MonoBehaviour
{

    public GameObject obj;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// The collider turns solid 0.15 seconds after the player leaves the trigger, so it can be
    /// passed from below and then landed on.
    /// </summary>
    void OnTriggerExit(Collider other)
    {
        if (other.GetComponent<Collider>().tag == "Player")
        {
            Invoke("Check", 0.15f);
        }
    }

    private void Check()
    {
        obj.GetComponent<Collider>().isTrigger = false;
    }
}
