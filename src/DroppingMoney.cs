using UnityEngine;

public class DroppingMoney : MonoBehaviour
{
    public float torque;
    public Rigidbody2D rb;
    GameObject dropMoneyPrototype;
    // Start is called before the first frame update
    void Start()
    {
        // rb is fetched again here, which replaces any value set in the Inspector.
        rb = GetComponent<Rigidbody2D>();
        torque = Random.Range(-0.5f, 0.5f);
    }

    // Update is called once per frame
    void Update()
    {
        // The object is only turned off once it falls below the camera, so it can be pooled and
        // reused.
        if (UtilityHandler.IsOutSideCameraBound(gameObject, UtilityHandler.Direction_Define.BOTTOM))
        {
            gameObject.SetActive(false);
        }
    }

    private void FixedUpdate()
    {
        rb.AddTorque(torque);
    }

}
