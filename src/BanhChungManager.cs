/*
 * Runs a fixed-order choice game. Each player choice arrives through Choosed and is compared with
 * the next entry of listAction; on a match it plays the matching Interaction and locks input.
 * CheckNext then advances the shared step counter and either unlocks input through SetIsPlay or
 * plays ittFinishGame once the sequence is done. PlayGame resets everything for a new run.
 */
using UnityEngine;
using UnityEngine.UI;
using AC;
using I2.Loc;

public class BanhChungManager : MonoBehaviour
{
    public Interaction itACLat;
    public Interaction itACLa;
    public Interaction itACGao;
    public Interaction itACDau;
    public Interaction itACThit;
    public Interaction itACDau2;
    public Interaction itACGao2;
    /// <summary>
    /// Static, so every instance shares the same step index.
    /// </summary>
    static public int stateBanhChung;
    public Interaction ittFinishGame;
    public bool isPlay;
    public bool isReplay;

    /// <summary>
    /// Expected choices in order. 3 and 4 appear twice; the second time they come after 5, which
    /// has set isReplay.
    /// </summary>
    public int[] listAction = {1, 2, 3, 4, 5, 4, 3};

    public void Choosed(int select)
    {
        // isPlay is tested first, so listAction is not indexed while input is locked, such as
        // after the last step.
        if (isPlay && select == listAction[stateBanhChung] )
        {
            switch (select)
            {
                case 1: // LaTruyen
                    itACLat.Interact();
                    isPlay = false;
                    break;
                case 2: // LaTre
                    itACLa.Interact();
                    isPlay = false;
                    break;
                case 3: // Gao
                    if (isReplay)
                    {
                        itACGao2.Interact();
                    }
                    else
                    {
                        itACGao.Interact();    
                    }
                    isPlay = false;
                    break;
                case 4: // DauXanh
                    if (isReplay)
                    {
                        itACDau2.Interact();
                    }
                    else
                    {
                        itACDau.Interact();
                    }
                    isPlay = false;
                    break;
                case 5://Thit
                    itACThit.Interact();
                    isPlay = false;
                    // Set at the fifth step, so the later 4 and 3 steps play itACDau2 and
                    // itACGao2. For example, step index 5 expects 4 and plays itACDau2.
                    isReplay = true;
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Advances only after a correct choice has locked input. Moving from step 6 to 7 reaches
    /// listAction.Length and ends the game.
    /// </summary>
    void CheckNext()
    {
        if (!isPlay)
        {
            stateBanhChung++;
            if (stateBanhChung < listAction.Length)
            {
                SetIsPlay();
            }
            else
            {
                ittFinishGame.Interact();
            }
        }
    }
    public void SetIsPlay()
    {
        isPlay = true;
    }
    public void PlayGame()
    {
        isReplay = false;
        stateBanhChung = 0;

        isPlay = true;
    }
}
