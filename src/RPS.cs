/*
 * Plays rounds of rock-paper-scissors between two Photon clients. The values 1, 2 and 3 stand for
 * the Rock, Paper and Scissors images, and 0 means no choice. Choose records the local pick and
 * sends it by RPC, and the other client's EnemyChoose stores it. Once both picks are set, Update
 * fades both images in and names the winner when they are about half visible. After ResetInterval
 * seconds, Reset sends a 0 that starts FadeOut on both sides to clear the round.
 */
using Photon.Pun;
using Photon.Realtime;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class RPS : MonoBehaviour
{
    public int youchoosen;

    public int enemychoosen;

    public TextMeshProUGUI WhoWonText;
    public Transform Me;
    public Transform Opponent;
    public Image ImageMe;
    public Image ImageOpponent;

    public float ResetTimer;
    public float FadeOutTimer;
    public float FadeInTimer;

    public float ResetInterval = 3f;
    public float FadeInterval = 0.1f;

    #region Start&UpdateMethods

    private void Start()
    {
        WhoWonText.text = "Please choose";
        print("Nickname: " + PhotonNetwork.NickName);

    }

    private void Update()
    {
        // Both calls run every frame while both picks are nonzero. The Choose(0) inside Reset ends
        // that.
        if (youchoosen != 0 && enemychoosen != 0)
        {
            Reset();
            Reveal();
        }
        // Alpha rises by 0.1 each FadeInterval, so an image starting transparent passes 0.5 after
        // about six steps.
        if (ImageMe.color.a > 0.5f)
        {
            WhoWon();
        }
        SetImages();
    }



    #endregion

    private void Reset()
    {
        ResetTimer += Time.deltaTime;
        if (ResetTimer >= ResetInterval)
        {
            ResetTimer = 0;
            Choose(0);
            StartCoroutine(FadeOut());
        }
    }

    #region WhoWonMethods

    /// <summary>
    /// Paper beats Rock, Scissors beat Paper, and Rock beats Scissors. For example, your 1 against
    /// the opponent's 3 gives "You won", and your 1 against 2 gives "Opponent has won".
    /// </summary>
    private void WhoWon()
    {
        if (youchoosen == 1 && enemychoosen == 1)
        {
            WhoWonText.text = "Draw";
        }
        if (youchoosen == 2 && enemychoosen == 2)
        {
            WhoWonText.text = "Draw";
        }
        if (youchoosen == 3 && enemychoosen == 3)
        {
            WhoWonText.text = "Draw";
        }
        if (youchoosen == 1 && enemychoosen == 2)
        {
            WhoWonText.text = "Opponent has won";
        }
        if (youchoosen == 1 && enemychoosen == 3)
        {
            WhoWonText.text = "You won";
        }
        if (youchoosen == 2 && enemychoosen == 1)
        {
            WhoWonText.text = "You won";
        }
        if (youchoosen == 2 && enemychoosen == 3)
        {
            WhoWonText.text = "Opponent has won";
        }
        if (youchoosen == 3 && enemychoosen == 1)
        {
            WhoWonText.text = "Opponent has won";
        }
        if (youchoosen == 3 && enemychoosen == 2)
        {
            WhoWonText.text = "You won";
        }
    }

    #endregion WhoWonMethods

    #region FadeMethods

    /// <summary>
    /// Copies the sprites from scene objects named exactly "Rock", "Paper" and "Scissors". A pick
    /// of 0 keeps the last sprite.
    /// </summary>
    private void SetImages()
    {
        switch (youchoosen)
        {
            case 1:
                ImageMe.sprite = GameObject.Find("Rock").GetComponent<Image>().sprite;
                break;

            case 2:
                ImageMe.sprite = GameObject.Find("Paper").GetComponent<Image>().sprite;
                break;

            case 3:
                ImageMe.sprite = GameObject.Find("Scissors").GetComponent<Image>().sprite;
                break;
        }
        switch (enemychoosen)
        {
            case 1:
                ImageOpponent.sprite = GameObject.Find("Rock").GetComponent<Image>().sprite;
                break;

            case 2:
                ImageOpponent.sprite = GameObject.Find("Paper").GetComponent<Image>().sprite;
                break;

            case 3:
                ImageOpponent.sprite = GameObject.Find("Scissors").GetComponent<Image>().sprite;
                break;
        }
    }

    private void Reveal()
    {
        FadeIn();
    }

    private void FadeIn()
    {
        if (ImageMe.color.a < 1)
        {
            FadeInTimer += Time.deltaTime;
            if (FadeInTimer >= FadeInterval)
            {
                var alphaval = ImageMe.color.a;
                alphaval += 0.1f;
                FadeInTimer = 0;
                ImageMe.color = new Color(ImageMe.color.r, ImageMe.color.g, ImageMe.color.b, alphaval);
                // The opponent image gets ImageMe's color channels, so both images stay the same
                // color and fade together.
                ImageOpponent.color = new Color(ImageMe.color.r, ImageMe.color.g, ImageMe.color.b, alphaval);
            }
        }
    }

    /// <summary>
    /// Lowers alpha by 0.1 every 0.1 seconds until it is no longer above 0, then resets the prompt
    /// and ResetTimer.
    /// </summary>
    private IEnumerator FadeOut()
    {
        while (ImageMe.color.a > 0)
        {
            var alphaval = ImageMe.color.a;
            alphaval -= 0.1f;
            FadeOutTimer = 0;
            ImageMe.color = new Color(ImageMe.color.r, ImageMe.color.g, ImageMe.color.b, alphaval);
            ImageOpponent.color = new Color(ImageMe.color.r, ImageMe.color.g, ImageMe.color.b, alphaval);
            yield return new WaitForSeconds(0.1f);
        }
        WhoWonText.text = "Please choose...";
        ResetTimer = 0;
        yield return null;
    }

    #endregion FadeMethods

    #region ChoosingMethods

    /// <summary>
    /// RpcTarget.Others means the local EnemyChoose is not called. PhotonView.Get must find a
    /// PhotonView for this component.
    /// </summary>
    public void Choose(int value)
    {
        youchoosen = value;
        PhotonView.Get(this).RPC("EnemyChoose", RpcTarget.Others, value);
    }

    [PunRPC]
    private void EnemyChoose(int value)
    {
        // A 0 means the opponent's reset came first, so this side ends the round as well.
        if (value == 0 && youchoosen != 0)
        {
            youchoosen = 0;
            StartCoroutine(FadeOut());
        }
        enemychoosen = value;
    }

    #endregion ChoosingMethods
}
