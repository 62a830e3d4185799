/*
 * Opens the store page for this app's identifier, then runs the optional callback at once, without
 * waiting for any rating.
 */
using Simple_Utility_Template;

public class RatingManager : Singleton_Template<RatingManager>
{
    public void showRating(string gameId, System.Action rateCB)
    {
        UnityEngine.Application.OpenURL("market://details?id=" + UnityEngine.Application.identifier);

        if (rateCB != null)
        {
            rateCB();
        }
    }
}
