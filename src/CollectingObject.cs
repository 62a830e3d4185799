using System;
using UnityEngine;
using Simple_Utility_Template;
using DG.Tweening;

public class CollectingObject : MonoBehaviour
{
    #region CALLBACK
    /// <summary>
    /// The on flying done call back on the flying token/money is down
    /// </summary>
    private Action onFlyingDone;
    #endregion
    #region FLYING-INIT-PARAMETER-SETUP
    /// <summary>
    /// The fly duration, the default is 1 second
    /// </summary>
    private float flyDuration = 1.0f;
    /// <summary>
    /// The flying step animation
    /// </summary>
    private int flyingStep;
    /// <summary>
    /// The current step
    /// </summary>
    private int currentStep;
    /// <summary>
    /// The init direction
    /// </summary>
    private int initDirection = 1;
    float rotationSpeed = 0.1f;
    SpriteRenderer sprRenderer;
    Rigidbody2D rigBody;
    #endregion

    #region UNITY-EVENT
    private void Awake()
    {
        sprRenderer = GetComponent<SpriteRenderer>();
        rigBody = GetComponent<Rigidbody2D>();
        rigBody.isKinematic = false;
    }
    #endregion
    public void Setup(int direction, Action onFlyingDoneCB)
    {
        // Direction 1 throws right and any other value throws left; upward force is 100 to 149.
        float dirX = direction == 1 ? UnityEngine.Random.Range(10, 50) : UnityEngine.Random.Range(-50, -10);
        // The spin keeps its size and takes the throw's side, also when the object is reused.
        rotationSpeed = Mathf.Abs(rotationSpeed) * (direction == 1 ? 1 : -1);
        sprRenderer.DOFade(1, 0f);
        rigBody.isKinematic = false;
        rigBody.AddForce(new Vector2(dirX, UnityEngine.Random.Range(100, 150)));
        rigBody.AddTorque(10 * direction);
        LeanTween.delayedCall(UnityEngine.Random.Range(0.7f, 0.9f), () => {
            // Going kinematic stops physics movement before the fade; the object is then turned
            // off and the callback runs.
            rigBody.isKinematic = true;        
                sprRenderer.DOFade(0, 0.2f).onComplete = () => {
                    gameObject.SetActive(false);
                    if (onFlyingDoneCB != null)
                        onFlyingDoneCB();
                };
                
        });

    }

    /// <summary>
    /// Constant torque each physics step keeps the coin spinning while it flies.
    /// </summary>
    private void FixedUpdate()
    {
        rigBody.AddTorque(rotationSpeed);
    }
}
