/*
 * Toggles a SpriteRenderer's sprite, or a UI Image's sprite when there is no SpriteRenderer,
 * between the variant and the sprite it had before the first Swap.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class BackgroundVariant : MonoBehaviour {
    public Sprite variant;

    public bool swapped { get; protected set; }

    protected Sprite _original;

    public BackgroundVariant() {
        swapped = false;
    }

    public void Swap() {
        var renderer = GetComponent<SpriteRenderer>();
        // On the first call swapped is false, so the original is not needed before it is recorded.
        var sprite = swapped ? _original : variant;
        if (renderer != null) {
            if (_original == null) _original = renderer.sprite;
            renderer.sprite = sprite;
        } else {
            var image = GetComponent<Image>();
            if (_original == null) _original = image.sprite;
            image.sprite = sprite;
        }
        swapped = !swapped;
    }
}
