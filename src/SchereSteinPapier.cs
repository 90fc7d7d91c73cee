/*
 * Runs a networked rock-paper-scissors round in which ChooseA holds the server's move and ChooseB
 * the client's, 1 to 3 with 0 for none. When both are set while Idle and ready, Update starts a
 * cycle Idle → Unhide → Hide → Idle: Unhide shows the result once its interval passes, and Hide
 * returns to Idle after its own interval and starts ResetValues, which after a delay clears the
 * moves, re-enables the buttons and counts the round. Result texts come from the localized
 * r_whowon entry, and the Winrow streak drives Social.ReportProgress calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using TMPro;
using UnityEngine.Networking.Match;

public enum BlendState
{
    Idle,
    Unhide,
    Hide
};

public class SchereSteinPapier : NetworkBehaviour
{
    [SyncVar]
    public int ChooseA; //We; Local
    [SyncVar]
    public int ChooseB; //Other; Remote

    /// <summary>
    /// Stays false from a round's start until ResetValues ends, which keeps Update from starting a
    /// new round during the 1.75 s wait while the choices are still nonzero.
    /// </summary>
    public bool readyForNextRound = true;

    /// <summary>
    /// Indexed directly by a choice, so it needs at least four entries; entry 0 shows while nothing
    /// is chosen.
    /// </summary>
    public List<Sprite> Possibilities;

    public TextMeshProUGUI Result;
    public Image ImageA, ImageB;

    public Transform HideA, HideB;

    [Header("Animation")]
    [Space(4)]
    public Animator YouAnimator;
    public Animator HeAnimator;
    public BlendState blendState;

    [Header("Countdowns")]
    [Space(4)]
    public float UnhideInterval = 1.5f;
    [Header("Countdowns")]
    [Space(4)]
    public float UnhideTimer;
    [Space(2)]
    public float HideInterval = 1.5f;
    [Space(2)]
    public float HideTimer;

    [Header("Buttons")]
    [Space(4)]
    public Transform[] ButtonsToDisable;

    [Header("Localization")]
    [Space(2)]

    LoadLanguage lg;

    [Header("Achievements")]
    [Space(20)]
    public int Winrow = 0;
    public int Runden = 1;

    // Start is called before the first frame update
    void Start()
    {
        lg = FindObjectOfType<LoadLanguage>();
        // r_whowon is split on '|' and used as win (0), loss (1), draw (2) and neutral (3) text,
        // so it needs at least four parts.
        Result.text = lg.languageReader.lang["r_whowon"].Split('|')[3];
        GameObject.Find("r_round").GetComponent<TextMeshProUGUI>().text = $"{Runden}";
    }

    #region Functions

    /// <summary>
    /// Returns 0 for a draw, 1 when ChooseA wins, 2 when ChooseB wins and -1 if either is outside
    /// 1..3. Each choice beats the one numbered one lower, with 1 beating 3: A=2, B=1 gives 1; A=1,
    /// B=2 gives 2.
    /// </summary>
    int CheckWhoWon()
    {
        if(ChooseA == 1 && ChooseB == 1)
        {
            return 0;
        }
        else if(ChooseA == 1 && ChooseB == 2)
        {
            return 2;
        }
        else if(ChooseA == 1 && ChooseB == 3)
        {
            return 1;
        }
        else if(ChooseA == 2 && ChooseB == 1)
        {
            return 1;
        }
        else if(ChooseA == 2 && ChooseB == 2)
        {
            return 0;
        }
        else if(ChooseA == 2 && ChooseB == 3)
        {
            return 2;
        }
        else if(ChooseA == 3 && ChooseB == 1)
        {
            return 2;
        }
        else if(ChooseA == 3 && ChooseB == 2)
        {
            return 1;
        }
        else if(ChooseA == 3 && ChooseB == 3)
        {
            return 0;
        }
        return -1;
    }

    /// <summary>
    /// Idle clears both flags, Unhide sets unhide, and Hide sets hide. Both animators always get the
    /// same values.
    /// </summary>
    void Animate(BlendState state)
    {
        switch (state)
        {
            case BlendState.Idle:
                YouAnimator.SetBool("hide", false);
                HeAnimator.SetBool("hide", false);

               YouAnimator.SetBool("unhide", false);
               HeAnimator.SetBool("unhide", false);
                break;

            case BlendState.Unhide:
                YouAnimator.SetBool("hide", false);
                HeAnimator.SetBool("hide", false);

                YouAnimator.SetBool("unhide", true);
                HeAnimator.SetBool("unhide", true);
                break;

            case BlendState.Hide:
                YouAnimator.SetBool("hide", true);
                HeAnimator.SetBool("hide", true);

                YouAnimator.SetBool("unhide", false);
                HeAnimator.SetBool("unhide", false);
                break;
        }
    }

    void Unhide()
    {
        if(blendState == BlendState.Unhide)
        {
            if (UnhideTimer >= UnhideInterval)
            {
                blendState = BlendState.Hide;
                UnhideTimer = 0;

                // Clamping before the update turns a previous loss (-1) into 0, so a win after it
                // makes Winrow 1.
                if (Winrow < 0) { Winrow = 0; }
                if (Winrow > 10) { Winrow = 10; }

                switch (CheckWhoWon())
                {
                    case 0:
                        Result.text = lg.languageReader.lang["r_whowon"].Split('|')[2];
                        Result.color = Color.black;
                        break;

                    // Case 1 means ChooseA won; because ChooseA is the server's own choice, the
                    // server shows a win and a client shows a loss, and case 2 mirrors this. On a
                    // host isServer is checked first.
                    case 1:
                        if (isServer)
                        {
                            Result.text = lg.languageReader.lang["r_whowon"].Split('|')[0];
                            Result.color = Color.green;
                            Winrow++;
                        }
                        else if (isClient)
                        {
                            Result.text = lg.languageReader.lang["r_whowon"].Split('|')[1];
                            Result.color = Color.red;
                            Winrow = -1;
                        }
                        break;

                    case 2:
                        if (isServer)
                        {
                            Result.text = lg.languageReader.lang["r_whowon"].Split('|')[1];
                            Result.color = Color.red;
                            Winrow = -1;
                        }
                        else if (isClient)
                        {
                            Result.text = lg.languageReader.lang["r_whowon"].Split('|')[0];
                            Result.color = Color.green;
                            Winrow++;
                        }
                        break;

                    case -1:
                        Result.text = lg.languageReader.lang["r_whowon"].Split('|')[3];
                        Result.color = Color.black;
                        break;

                }

            }
            // The increment follows the check, so after a switch the timer holds one frame's delta
            // instead of zero.
            UnhideTimer += Time.deltaTime;
        }
    }

    void Hide()
    {
        if (blendState == BlendState.Hide)
        {
            if (HideTimer >= HideInterval)
            {
                blendState = BlendState.Idle;
                HideTimer = 0;
                // The reset runs in a coroutine, so the shown result stays on screen for another
                // 1.75 s before it is cleared.
                StartCoroutine(ResetValues());
            }
            HideTimer += Time.deltaTime;
        }
    }

    IEnumerator ResetValues()
    {
        yield return new WaitForSeconds(1.75f);
        ToggleButtons(true);
            Result.color = Color.black;
        Result.text = lg.languageReader.lang["r_whowon"].Split('|')[3];
        ChooseA = 0;
        ChooseB = 0;
        // On a client this sends index 0 through its Player, so the server stops reading the old
        // move from Remote.Index into ChooseB.
        SetSSP(0);
        readyForNextRound = true;
        Runden++;
    }

    #endregion




    void Update()
    {
        // These checks run every frame, so each report repeats for as long as Winrow holds the
        // value, not once per change.
        if(Winrow == -1)
        {
            Social.ReportProgress(GPGSIds.achievement_you_lost, 100, (b) => { });
        }
        if(Winrow == 1)
        {
            Social.ReportProgress(GPGSIds.achievement_you_won, 100, (b) => { });
        }
        if (Winrow == 5)
        {
            Social.ReportProgress(GPGSIds.achievement_five_in_a_row, 100, (b) => { });
        }
        if (Winrow == 10)
        {
            Social.ReportProgress(GPGSIds.achievement_ten_in_a_row, 100, (b) => { });
        }

        GameObject.Find("r_round").GetComponent<TextMeshProUGUI>().text = $"{Runden}";



        if (ChooseA != 0 && ChooseB != 0 && blendState == BlendState.Idle && readyForNextRound)
        {
            blendState = BlendState.Unhide;
            ToggleButtons(false);
            readyForNextRound = false;
        }

        if (blendState == BlendState.Idle)
        {
            Animate(BlendState.Idle);
        }
        if (blendState == BlendState.Unhide)
        {
            Animate(BlendState.Unhide);
        }
        if (blendState == BlendState.Hide)
        {
            Animate(BlendState.Hide);
        }

        Unhide();
        Hide();

        if (isServer)
        {
            try
            {
                // With no Remote player yet, GetComponent on the null result throws; the catch
                // leaves ChooseB at its previous value.
                Player Remote = GameObject.FindGameObjectWithTag("Remote").GetComponent<Player>();

                if (Remote != null)
                {
                    ChooseB = Remote.Index;
                }
            }
            catch (Exception)
            {

            }
        }
        else if (isClient)
        {
            Player Local = GameObject.FindGameObjectWithTag("Local").GetComponent<Player>();

            // Index 0 is skipped so a cleared index does not overwrite ChooseB; ResetValues zeroes
            // it directly.
            if(Local.Index != 0)
            {
                ChooseB = Local.Index;
            }
        }

        // ChooseA is the server's move and ChooseB the client's, so swapping the sprites makes
        // ImageA show each side's own move.
        if (isServer)
        {
            ImageA.sprite = Possibilities[ChooseA];
            ImageB.sprite = Possibilities[ChooseB];
        }
        else
        {
            ImageA.sprite = Possibilities[ChooseB];
            ImageB.sprite = Possibilities[ChooseA];
        }
    }

    #region External
    void ToggleButtons(bool value)
    {
        foreach (Transform t in ButtonsToDisable)
        {
            if(t.GetComponent<Button>().enabled != value)
            {
                t.GetComponent<Button>().enabled = value;
            }
        }
    }

    public void SetSSP(int i)
    {
        // The server writes its SyncVar directly; a client routes the choice through its Local
        // Player, whose command range-checks it and whose RPC sets Index, which Update then copies
        // into ChooseB.
        if (isServer)
        {
            ChooseA = i;
        }
        else if (isClient)
        {
            Player Local = GameObject.FindGameObjectWithTag("Local").GetComponent<Player>();

            Local.SendIndex(i);
        }
    }

    #endregion
}
