/*
 * One row of the local score list. It shows a distance with its rank icon and offers to share that
 * score on Facebook, adding 300 coins while a sharing gift allowance remains.
 */
using UnityEngine;

public class XScoreListItem : MonoBehaviour
{
    public SpriteText m_score;
    public Transform m_iconPos;

    public PackedSprite m_bk;

    public AudioClip m_getCoinsSound;

    private float _m_score = 0;

    private UIButton _m_fbBut;


    public int icon
    {
        set
        {
            // The prefab path is the icon folder plus the number, so 2 loads m_ScoreIcon + "2".
            // The result is placed at the origin of m_iconPos.
            GameObject icon = Instantiate(Resources.Load(XResourcePaths.m_ScoreIcon + value)) as GameObject;

            if (icon != null)
            {
                icon.transform.parent = m_iconPos;
                icon.transform.localPosition = Vector3.zero;
            }
        }
    }

    public float score
    {
        set
        {
            _m_score = value;
            m_score.Text = value.ToString("F2") + " Mile";
        }
    }

    public void FBClick()
    {
        // Refreshes the gift allowance first, so the prompt shows the current offer.
        XMain.instance.commonData.RefliahsGiftCointsWithSharing();

        if (XMain.instance.commonData.giftCointForSharing > 0)
        {
            XMain.instance.m_popUpWindow.Show("Share this [#FFFF00]SCORE[#FFFFFF] to your Facebook Wall and Get [#FFFF00]300[#FFFFFF] COINS.", OnPostScoreToFacebookWallCallback);
        }
        else
        {
            XMain.instance.m_popUpWindow.Show("Share this [#FFFF00]SCORE[#FFFFFF] to your Facebook Wall?", OnPostScoreToFacebookWallCallback);
        }
    }

    protected void Awake()
    {
        _m_fbBut = GetComponentInChildren<UIButton>();
        if (_m_fbBut != null )
        {
            // Points the child button at this component so its click reaches FBClick.
            _m_fbBut.scriptWithMethodToInvoke = this;
        }
    }

    private void OnPostScoreToFacebookWallCallback(bool YesOrNo)
    {
        if (YesOrNo)
        {
            XMain.instance.PostScoreToFacebook(_m_score, OnPostScoreToFacebookWallFinishedCallback);
        }
    }

    private void OnPostScoreToFacebookWallFinishedCallback()
    {
        if (XMain.instance.commonData.giftCointForSharing > 0)
        {
            // Each rewarded share adds 300 coins and takes 300 from the allowance, so an allowance
            // of 600 pays out for two shares.
            XMain.instance.commonData.coin += 300;
            XMain.instance.commonData.giftCointForSharing -= 300;

            if (m_getCoinsSound != null)
            {
                XMain.instance.soundEffect.PlayWithClip(m_getCoinsSound);
            }
        }
    }
}
