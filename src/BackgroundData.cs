using UnityEngine;

/// <summary>
/// Per-theme settings for parallax backgrounds.
/// </summary>
[CreateAssetMenu(menuName = "Data/Background Data")]
public class BackgroundData : ScriptableObject
{
    //Parallax Prefab Sprites
    public Sprite[] ParallaxItemSprites;
    public float ParallaxYUpperLimit;
    public float ParallaxYLowerLimit;
    /// <summary>
    /// Width of one background piece along x.
    /// </summary>
    public float BackgroundSize; //background piece x size
    public float ParallaxEffectSpeed;
    public float ParallaxYSpeed;

    //Parallax Prefab Positions
    public Vector2[] ParallaxPiecePositions;

    //First Piece Sprites
    public Sprite[] FirstPieceChildSprites;
    /// <summary>
    /// Each piece's child sprite, position and scale arrays are read by index, so the three arrays
    /// should be the same length.
    /// </summary>
    public Vector2[] FirstPieceChildPositions;
    public Vector2[] FirstPieceChildScales;

    //Second Piece Sprites
    public Sprite[] SecondPieceChildSprites;
    public Vector2[] SecondPieceChildPositions;
    public Vector2[] SecondPieceChildScales;

    //Third Piece Sprites
    public Sprite[] ThirdPieceChildSprites;
    public Vector2[] ThirdPieceChildPositions;
    public Vector2[] ThirdPieceChildScales;
}
