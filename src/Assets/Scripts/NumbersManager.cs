using UnityEngine;

public class NumbersManager : MonoBehaviour {
    // Connecting the instance
    public static NumbersManager Instance { get; private set; }
    void Awake() {
        // Singleton assigment
        Instance = this;
    }

    // All the images
    public Sprite[] SprImages;
    // Get needed image
    public Sprite getSprite(int x) {
        // x must be a valid index into SprImages, otherwise an IndexOutOfRangeException is thrown.
        return SprImages[x];
    }
}
