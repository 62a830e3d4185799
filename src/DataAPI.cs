using UnityEngine;

namespace GameDataAPI;

/// <summary>
/// Unity still calls these empty Start and Update messages while the component is enabled.
/// </summary>
public class DataAPI : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
