/*
 * Checks switch presses against an expected sequence and opens the door once the whole sequence
 * has been entered in order. Each SwitchController reports its number through SwitchPressed. A
 * right press extends currentOrder; a wrong one plays the fail sound, clears progress and re-arms
 * every listed switch. Awake can replace switchOrder with a random order, and Start can mark the
 * puzzle solved at once.
 */
using System.Collections.Generic;
using UnityEngine;

public class SwitchPuzzleController : MonoBehaviour
{
    public AudioClip successSound;
    public AudioClip failSound;
    private AudioSource audioSource;
    public SwitchController[] switchController;
    public PuzzleDoorController puzzleDoorController;
    public bool SolveOnStart = false;
    public int[] switchOrder;
    private List<int> currentOrder;
    public bool puzzleSolved;
    public bool randomizePuzzle;
    public bool solveOnFirstButton;
    private int count = 0;

    private void Awake() {
        audioSource = GetComponent<AudioSource>();
        currentOrder = new List<int>();
        if (randomizePuzzle)
        {
            List<int> temporaryList = new List<int>();
            int randomInt = 0;
            // Draws numbers from 1 to Length, since Range's integer maximum is exclusive, and
            // retries duplicates. For a length of 3 this gives a permutation such as {2,3,1}, and
            // the configured values are discarded.
            for (int i = 0; i < switchOrder.Length; i++)
            {
                do
                {
                    randomInt = Random.Range(1, switchOrder.Length + 1);
                }
                while (temporaryList.Contains(randomInt));

                temporaryList.Add(randomInt);
            }
            switchOrder = temporaryList.ToArray();
        }
    }

    private void Start() {
        if (SolveOnStart)
        {
            puzzleSolved = true;
            for (int i = 0; i < switchOrder.Length; i++)
            {
                currentOrder.Add(switchOrder[i]);
            }
            audioSource.Play();
            OpenDoor();
        }
    }

    public void SwitchPressed(int switchNumber)
    {
        // Any press opens the door here, but puzzleSolved is not set, so every later press opens
        // it again.
        if (solveOnFirstButton && !puzzleSolved)
        {
            OpenDoor();
            return;
        }

        if (puzzleSolved || currentOrder.Count == switchOrder.Length)
        {
            return;
        }

        // currentOrder.Count is the index of the next expected number: after two right presses,
        // switchOrder[2] must match.
        if (switchOrder[currentOrder.Count] == switchNumber)
        {
            currentOrder.Add(switchNumber);
            // Every right press plays the success sound, the final one too, even right after a
            // wrong press.
            audioSource.clip = successSound;
            audioSource.volume = 1f;
            if (currentOrder.Count == switchOrder.Length)
            {
                OpenDoor();
            }
            audioSource.Play();
        }
        else
        {
            audioSource.clip = failSound;
            audioSource.volume = 0.3f;
            audioSource.Play();
            ResetPuzzle();
        }
    }

    private void ResetPuzzle()
    {
        currentOrder.Clear();
        for (int i = 0; i < switchController.Length; i++)
        {
            switchController[i].ResetSwitch();
        }
    }

    private void OpenDoor()
    {
        puzzleDoorController.OpenDoor();
    }
}
