/*
 * Runs the match as a chain of delayed calls. PrewarmRound shows the label for currentRound,
 * respawns and locks both players, and StartRound unlocks them PREWARM_DELAY seconds later. A
 * death calls GotoNextRound, which stills and locks everyone and schedules PrewarmRound again.
 * FinishGame locks the players and loads scene 0 after a delay. Invoke takes method names as
 * strings, so those names and the strings must match.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameSystem : MonoBehaviour {
    
    const float PREWARM_DELAY = 1.5f;
    const float BACKTOMENU_DELAY = 4.0f;
    const float NEXTROUND_DELAY = 4.0f;

    /// <summary>
    /// Once this index is past the end of RoundLabels, no round label is shown, since none matches
    /// it.
    /// </summary>
    int currentRound = 0;

    public GameObject[] RoundLabels;
    public GameObject GoLabel;
    public GameObject FinishLabel;
    public GameObject BreakLabel;

    public GameObject[] players;
    public GameObject loadingScreen;

    void Start () {
        PrewarmRound();
    }

	void Update () {
        
    }

    public void GotoNextRound()
    {
        // The break label shows until PrewarmRound hides it.
        BreakLabel.GetComponent<Animator>().SetBool("Visible", false);
        BreakLabel.GetComponent<Animator>().SetBool("Visible", true);

        currentRound++;
        foreach(GameObject entry in players)
        {
            entry.GetComponent<Player>().LockControls();
            entry.GetComponent<Player>().Clear();
        }
        Invoke("PrewarmRound", NEXTROUND_DELAY);
    }

    public void FinishGame()
    {
        foreach (GameObject entry in players)
        {
            entry.GetComponent<Player>().LockControls();
        }
        FinishLabel.GetComponent<Animator>().SetTrigger("Appear");
        Invoke("BackToMenu", BACKTOMENU_DELAY);
    }

    void BackToMenu()
    {
        loadingScreen.SetActive(true);
        SceneManager.LoadScene(0);
    }

    void PrewarmRound()
    {
        int i = 0;
        foreach(GameObject entry in RoundLabels)
        {
            entry.GetComponent<Animator>().SetBool("Visible", i == currentRound);
            i++;
        }
        BreakLabel.GetComponent<Animator>().SetBool("Visible", false);
        foreach (GameObject entry in players)
        {
            entry.GetComponent<Player>().Respawn();
            // Respawn does not unlock, so controls stay off until StartRound runs PREWARM_DELAY
            // seconds later.
            entry.GetComponent<Player>().LockControls();
        }
        Invoke("StartRound", PREWARM_DELAY);
    }

    void StartRound()
    {
        foreach (GameObject entry in RoundLabels)
        {
            entry.GetComponent<Animator>().SetBool("Visible", false);
        }

        GoLabel.GetComponent<Animator>().SetTrigger("Appear");

        foreach (GameObject entry in players)
        {
            // UnlockControls refuses while either player is dead, which is why Respawn must
            // already have cleared isDead.
            entry.GetComponent<Player>().UnlockControls();
        }
    }
}
