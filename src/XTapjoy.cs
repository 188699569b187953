using UnityEngine;

/// <summary>
/// The game's side of the Tapjoy points service, on the Main object. The player's coins are
/// mirrored there (XCommonData.coin awards and spends the difference); a spend is confirmed or
/// refused by the service, and the store grants an item only when it is confirmed. Also opens the
/// offer wall and asks for a full-screen ad.
/// </summary>
public class XTapjoy : MonoBehaviour
{
    public delegate void OnSpendTapPointsDelegate();

    private OnSpendTapPointsDelegate _m_onSpendSuccessDel;
    private OnSpendTapPointsDelegate _m_onSpendFailDel;

    /// <summary>
    /// The pair answers the next spend: one of the two runs when the service has answered.
    /// </summary>
    public void SetSpendTapPoinsCallback(OnSpendTapPointsDelegate success, OnSpendTapPointsDelegate fail)
    {
        _m_onSpendSuccessDel = success;
        _m_onSpendFailDel = fail;
    }

    public void AwardTapPoints(int amount)
    {
        TapjoyPlugin.AwardTapPoints(amount, OnAwardTapPoints, OnAwardTapPointsFailed);
    }

    /// <summary>
    /// Ends by calling the success or the fail callback that was set before it, when the service
    /// answers, which is after XCommonData.coin has stored the lowered value.
    /// </summary>
    public void SpendTapPoints(int amount)
    {
        // Taken now, so each spend answers the pair set for it.
        OnSpendTapPointsDelegate success = _m_onSpendSuccessDel;
        OnSpendTapPointsDelegate fail = _m_onSpendFailDel;
        _m_onSpendSuccessDel = null;
        _m_onSpendFailDel = null;

        TapjoyPlugin.SpendTapPoints(
            amount,
            delegate(int total)
            {
                Debug.Log("Tapjoy: points spent, total " + total);
                if (success != null)
                {
                    success();
                }
            },
            delegate(string error)
            {
                Debug.Log("Tapjoy: spend failed: " + error);
                if (fail != null)
                {
                    fail();
                }
            });
    }

    public void ShowOffer()
    {
        TapjoyPlugin.ShowOffers();
    }

    public void GetFullScreenAd()
    {
        TapjoyPlugin.GetFullScreenAd(OnFullScreenAd);
    }

    #region service callbacks
    private void OnAwardTapPoints(int total)
    {
        Debug.Log("Tapjoy: points awarded, total " + total);
    }

    private void OnAwardTapPointsFailed(string error)
    {
        Debug.Log("Tapjoy: award failed: " + error);
    }

    private void OnFullScreenAd(bool shown)
    {
        Debug.Log("Tapjoy: full-screen ad " + (shown ? "shown" : "not available"));
    }
    #endregion
}
