/*
 * Shows the reward object for a zero-based rank. The array needs at least eight entries, because
 * index 7 is used.
 */
using UnityEngine;

public class VelvelinWeeklyReward : MonoBehaviour {

    public GameObject[] reward;

    public void Init(int rank)
    {
        // Every reward is hidden first, so at most one ends up active. One-based ranks below 1 or
        // above 100 show none.
        foreach (GameObject obj in reward)
        {
            obj.SetActive(false);
        }

        // Converts the rank to one-based: rank 0 becomes 1 and shows reward[0], while rank 7
        // becomes 8, falls within 6 to 10, and shows reward[5].
        rank++;

        if (rank == 1)
        {
            reward[0].SetActive(true);
        }
        else if (rank == 2)
        {
            reward[1].SetActive(true);
        }
        else if (rank == 3)
        {
            reward[2].SetActive(true);
        }
        else if (rank == 4)
        {
            reward[3].SetActive(true);
        }
        else if (rank == 5)
        {
            reward[4].SetActive(true);
        }
        else if (rank > 5 && rank <= 10)
        {
            reward[5].SetActive(true);
        }
        else if (rank > 10 && rank <= 50)
        {
            reward[6].SetActive(true);
        }
        else if (rank > 50 && rank <= 100)
        {
            reward[7].SetActive(true);
        }
    }
}
