/*
 * Boss-entry panel that allows three entries, tracked as a saved "Count_<n>" string under
 * BattleBossCount. OnEnable shows the count as "(n/3)" and blocks entry at 3. ButtonActionEnter
 * raises and saves the count, sets StageLevel to Level_1001 and starts the game through
 * MainGameController. ButtonActionGetEnter spends 5 gems to start without changing the count.
 */
using UnityEngine;

public class csBossStartController : MonoBehaviour
{
    public UILabel mCountLabel = null;

    /// <summary>
    /// False once all three entries are used; ButtonActionEnter then only shows a message.
    /// </summary>
    private bool mEnterState = true;

    private void OnEnable()
    {
        string l_key = csPlayerSecure.GetInstance().GetString("BattleBossCount");
        // A missing value reads as empty and is treated as "0"; "Count_2" shows as "(2/3)".
        l_key = l_key.Replace("Count_", string.Empty);
        if (l_key == string.Empty)
            l_key = "0";

        mCountLabel.text = "(" + l_key + "/3)";

        // Only the exact string "3" blocks entry here.
        if (l_key == "3")
        {
            mEnterState = false;
        }
    }

    public void ButtonActionEnter()
    {
        if (mEnterState == true)
        {
            csBGMManager.PlayEffect("sound_0_09_ui_click");
            string l_key = csPlayerSecure.GetInstance().GetString("BattleBossCount");
            l_key = l_key.Replace("Count_", string.Empty);
            if (l_key == string.Empty)
                l_key = "0";

            // For example, "2" becomes 3, which is saved as "Count_3" both locally and through
            // SetPlayerSecureData.
            int upcnt = int.Parse(l_key);
            upcnt++;

            csPlayerSecure.GetInstance().SetString("BattleBossCount", "Count_" + upcnt.ToString());
            csGameInfoController.GetInstance().SetPlayerSecureData("BattleBossCount", "Count_" + upcnt.ToString());
            // The third entry blocks the next, as OnEnable does for a saved "3".
            mEnterState = upcnt < 3;
            csPlayerSecure.GetInstance().SetString("StageLevel", "Level_1001");

            GameObject l_mainController = GameObject.Find("MainGameController");
            if (l_mainController != null)
            {
                l_mainController.GetComponent<csMainGameController>().ButtonActionStart();
            }
        }
        else
        {
            GameObject l_mainController = GameObject.Find("MainGameController");
            if (l_mainController != null)
            {
                l_mainController.GetComponent<csMainGameController>().ShowMessage("입장 횟수를 모두 사용하셨습니다.");
            }
        }
    }

    public void ButtonActionGetEnter()
    {
        // With fewer than 5 gems nothing happens, not even a sound.
        int l_minus = int.Parse(csCashItemInfoManager.GetInstance().GetItemCount("CurrentGem"));
        if (l_minus >= 5)
        {
            csBGMManager.PlayEffect("sound_0_09_ui_click");
            csCashItemInfoManager.GetInstance().SubItemCount("CurrentGem", "5");
            csPlayerSecure.GetInstance().SetString("StageLevel", "Level_1001");

            GameObject l_mainController = GameObject.Find("MainGameController");
            if (l_mainController != null)
            {
                l_mainController.GetComponent<csMainGameController>().ButtonActionStart();
            }
        }
    }

    public void ButtonActionClose()
    {
        csBGMManager.PlayEffect("sound_0_06_inventory_off");
        // Destroys the panel itself rather than hiding it.
        Destroy(gameObject);
    }
}
