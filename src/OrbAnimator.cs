using UnityEngine;

/// <summary>
/// Moves the shine across the shiny material of a token: the texture of the linked material slot
/// scrolls over time.
/// </summary>
public class OrbAnimator : MonoBehaviour {
    public float speed = 0.25f;

    int materialIndex = -1;

    public void LinkMaterial(int index) {
        materialIndex = index;
    }

    void Update() {
        if (materialIndex < 0) {
            return;
        }
        Material[] materials = GetComponent<Renderer>().materials;
        if (materialIndex < materials.Length) {
            materials[materialIndex].mainTextureOffset = new Vector2((Time.time * speed) % 1f, 0f);
        }
    }
}
