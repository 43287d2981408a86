using UnityEngine;

/// <summary>
/// Runs the steps of the tutorial match one after the other, in the order of sequences; each step
/// calls StartNextSequence when it ends.
/// </summary>
public class TutorialSequenceManager : MonoBehaviour {
    public enum TutorialSequences {
        NONE,
        FLIP
    }

    public SequenceBase[] sequences;

    int current = -1;

    void Start() {
        StartNextSequence();
    }

    public void StartNextSequence() {
        current++;
        if (current < sequences.Length) {
            sequences[current].StartSequence();
        }
    }

    public TutorialSequences GetCurrentSequence() {
        if (current >= 0 && current < sequences.Length && sequences[current] is FlipSequence) {
            return TutorialSequences.FLIP;
        }
        return TutorialSequences.NONE;
    }
}
