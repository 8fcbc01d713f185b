/*
 * Runs a four-step CPR exercise whose progress on the current step is kept in global float
 * variable 37. ShowNextAction plays the prompt for the current step and locks input; SetIsPlay
 * must be called before Choosed accepts clicks. Each correct click adds to variable 37, and
 * CheckNext moves to the next step once it reaches 1, resetting it to 0. After the last step
 * FinishGame marks the exercise finished, and from then on Choosed only reacts to choice 1.
 */
using UnityEngine;
using UnityEngine.UI;
using AC;
using I2.Loc;

public class CPRManager : MonoBehaviour
{
    /// <summary>
    /// Index into listAction for the current step; reaching listAction.Length means all steps are
    /// done.
    /// </summary>
    public int CPRSteps;
    public bool isRePlay = false;
    public bool isFinish = false;
    
    public Interaction itFinishGame;
    public Interaction itCheckBreath;
    public Interaction itCheckHeart;
    public Interaction itChestCompression;
    public Interaction itRescueBreath;

    public Interaction itCheckBreath2;
    public Interaction itCheckHeart2;
    public Interaction itChestCompression2;
    public Interaction itRescueBreath2;

    public Interaction itACCheckBreath;
    public Interaction itACCheckHeart;
    public Interaction itACChestCompression;
    public Interaction itACRescueBreath;

    private bool isPlay = false;

    public int[] listAction = {1, 2, 3, 4};

    public void PlayCPRGame()
    {
        CPRSteps = 0;
        // Clears the progress meter before the first prompt, so leftover progress cannot satisfy
        // CheckNext for step 0.
        GlobalVariables.SetFloatValue(37,0);
        // Undone at once by ShowNextAction, which locks input while the prompt plays.
        isPlay = true;
        ShowNextAction();
    }

    public void SetIsPlay()
    {
        isPlay = true;
    }
    void ShowNextAction()
    {
        // Chooses the prompt from the step's action value, using the 2 variants when isRePlay is
        // set.
        switch (listAction[CPRSteps])
        {
                case 1:
                    if (isRePlay)
                    {
                        itCheckBreath2.Interact(); 
                    }
                    else
                    {
                        itCheckBreath.Interact();
                    }

                    isPlay = false;
                    break;
                case 2:
                    if (isRePlay)
                    {
                        itCheckHeart2.Interact();
                    }
                    else
                    { 
                        itCheckHeart.Interact();
                    }
                    
                    isPlay = false;
                    break;
                case 3:
                    if (isRePlay)
                    {
                        itChestCompression2.Interact();
                    }
                    else
                    {
                        itChestCompression.Interact();
                    }
                    
                    isPlay = false; 
                    break;
                case 4:
                    if (isRePlay)
                    {
                        itRescueBreath2.Interact();
                    }
                    else
                    { 
                        itRescueBreath.Interact();
                    }

                    isPlay = false;
                    break;
                default:
                    break;
        }
    }
    public void Choosed(int select)
    {
        if (isPlay && !isFinish)
        {
            // A wrong choice changes nothing: no progress and no Interaction.
            if (select == listAction[CPRSteps] )
            {
                switch (listAction[CPRSteps])
                {
                    case 1:
                        // The checking steps complete with one correct click each.
                        GlobalVariables.SetFloatValue(37, 1);
                        itACCheckBreath.Interact();
                        break;
                    case 2:
                        GlobalVariables.SetFloatValue(37, 1);
                        itACCheckHeart.Interact();
                        break;
                    case 3:
                        // Each compression adds 0.06, so 17 clicks are needed: 16 reach only 0.96,
                        // while 17 reach 1.02.
                        GlobalVariables.SetFloatValue(37, GlobalVariables.GetFloatValue(37) + 0.06f);
                        itACChestCompression.Interact();
                       
                        break;
                    case 4:
                        // Two rescue breaths reach 1.0.
                        GlobalVariables.SetFloatValue(37, GlobalVariables.GetFloatValue(37) + 0.50f);
                        itACRescueBreath.Interact();
                        break;
                    default:
                        break;
                }
            }
        }
        else if(isFinish && select == 1)
        {
            itFinishGame.Interact();
        }
    }
    
    public void CheckNext()
    {
        // On advance the value is reset to 0, so an overshoot such as 1.02 does not carry into the
        // next step.
        if (GlobalVariables.GetFloatValue(37) >= 1f)
        {
            CPRSteps++;
            GlobalVariables.SetFloatValue(37, 0);
            if (CPRSteps < listAction.Length)
            {
                ShowNextAction();
            }
            else
            {
                FinishGame();
            }
        }
    }
    void FinishGame()
    {
        isPlay = false;
        int Rang = Random.Range(0, 2);
        Rang = 0;
        if (Rang == 1)
        {
            PlayCPRGame();
            isRePlay = true;
        }
        else
        {
            isPlay = false;
            // From here on, Choosed skips the step logic and only plays itFinishGame for choice 1.
            isFinish = true;
            itCheckBreath2.Interact();
        }
    }
}
