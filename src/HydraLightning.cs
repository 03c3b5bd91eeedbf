using UnityEngine;

public class HydraLightning : MonoBehaviour
{
    [SerializeField] private GameObject obj;
    [SerializeField] private GameObject objPos;

    private bool isCreated;

    // Start is called before the first frame update
    void Start()
    {
        isCreated = false;
        // The beam lasts 0.2 seconds.
        Destroy(gameObject, 0.2f);
    }

    // Update is called once per frame
    void Update()
    {
        // While no Ground is within 0.1 below, it spawns one effect at objPos; isCreated limits it
        // to one per beam.
        bool grounded = Physics2D.Raycast(transform.position, Vector3.down, 0.1f, LayerMask.GetMask("Ground"));

        if (!grounded && !isCreated)
        {
            Instantiate(obj, objPos.transform.position, Quaternion.identity);
            isCreated = true;
        }
    }
}
