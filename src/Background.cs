/*
 * Scrolls a looping, parallax-shifted background and switches its look between three seasonal
 * presets. A caller runs Init once, after _layers is filled, then each frame calls one
 * ApplyParallaxEffect overload. That overload moves the background root horizontally, and
 * optionally vertically within limits, then recycles the edge layer nearest the camera so the row
 * of layers never runs out. The ChangeModeTo methods copy a BackgroundData preset into the tuning
 * fields and restyle the layers, the three piece child arrays and the branch objects. _leftIndex
 * and _rightIndex are the state that ties scrolling together, naming the current outermost layers.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class Background : MonoBehaviour
{
    public ParallaxController _parallaxController;
    public BackgroundData SpringData;
    public BackgroundData WinterData;
    public BackgroundData DesertData;
    
    /// <summary>
    /// Vertical bounds for the background root's world y; ApplyParallaxToY drops any step that
    /// would reach or cross them. Each ChangeModeTo method overwrites them.
    /// </summary>
    public float YUpperLimit;
    public float YLowerLimit;
    /// <summary>
    /// Horizontal spacing used when a layer is moved from one end of the row to the other.
    /// </summary>
    public float BackgroundSize;
    public float ParallaxEffectSpeed;
    public Transform CameraTransform;
    public float ParallaxYSpeed;
    public Transform[] FirstPieceChildTransforms;
    public Transform[] SecondPieceChildTransforms;
    public Transform[] ThirdPieceChildTransforms;

    private Transform _backgroundTransform;
    /// <summary>
    /// Tiles that are recycled left and right; their order around the array, read as a ring, is the
    /// spatial order the scroll indices rely on.
    /// </summary>
    public Transform[] _layers;
    public GameObject[] Branches;
    /// <summary>
    /// Distance from an edge layer's x at which the camera triggers recycling; with the default 1,
    /// a camera less than one unit right of the leftmost layer's x sends the rightmost layer over.
    /// </summary>
    public float ViewZone = 1f;
    /// <summary>
    /// Index into _layers of the leftmost layer; together with _rightIndex it moves around the
    /// array as a ring.
    /// </summary>
    private int _leftIndex;
    private int _rightIndex;
    private float _height;
    private float _width;
    private float _lastCameraX;

    /// <summary>
    /// Must run before either ApplyParallaxEffect overload and after _layers is populated; index 0
    /// is taken as leftmost and the last index as rightmost. An empty _layers leaves _rightIndex at
    /// -1.
    /// </summary>
    public void Init()
    {
        _backgroundTransform = GetComponent<Transform>();
        // Seeding the last camera x keeps the first parallax step from jumping by the camera's
        // whole x.
        _lastCameraX = CameraTransform.position.x;
        _leftIndex = 0;
        _rightIndex = _layers.Length - 1;
    }
    
    void InitLayers()
    {
        _layers = new Transform[transform.childCount];
        for (int i = 0; i < _layers.Length; i++)
        {
            _layers[i] = transform.GetChild(i);
        }
    }

    /// <summary>
    /// Moves the rightmost layer to one BackgroundSize left of the leftmost, keeping the leftmost
    /// layer's y and z, and makes it the new leftmost. With 3 layers, left 0 and right 2: layer 2
    /// goes to layer 0's x minus BackgroundSize, left becomes 2 and right becomes 1.
    /// </summary>
    private void ScrollLeft()
    {
        _layers[_rightIndex].position = new Vector3(_layers[_leftIndex].position.x - BackgroundSize, _layers[_leftIndex].position.y , _layers[_leftIndex].position.z);
        _leftIndex = _rightIndex;
        _rightIndex--;
        // Wrap the right index from -1 back to the last slot, treating _layers as a ring.
        if (_rightIndex < 0)
        {
            _rightIndex = (_layers.Length - 1);
        }
    }
    /// <summary>
    /// Mirror of ScrollLeft: the leftmost layer jumps to one BackgroundSize right of the rightmost
    /// and becomes the new rightmost. From left 0 and right 2 with 3 layers, layer 0 moves, right
    /// becomes 0 and left becomes 1.
    /// </summary>
    private void ScrollRight()
    {
        _layers[_leftIndex].position = new Vector3(_layers[_rightIndex].position.x + BackgroundSize, _layers[_rightIndex].position.y , _layers[_rightIndex].position.z);
        _rightIndex = _leftIndex;
        _leftIndex++;
        if (_leftIndex > (_layers.Length - 1))
        {
            _leftIndex = 0;
        }
    }
    
    /// <summary>
    /// Shifts the root vertically by velocity times ParallaxYSpeed times frame time, but only while
    /// the result stays strictly inside the limits. A step that would reach or cross a limit is
    /// dropped, not clamped: with YLowerLimit -2, y at -1.9 and a step of -0.2, the next y of -2.1
    /// fails and y stays -1.9. Zero velocity matches neither branch.
    /// </summary>
    public void ApplyParallaxToY(float playerYVelocity)
    {
        
        var deltaY = (Vector3.up * playerYVelocity) * ParallaxYSpeed * Time.deltaTime;

        var nextPos = _backgroundTransform.position + deltaY;
        
        if (deltaY.y < 0 && nextPos.y > YLowerLimit)
        {
            _backgroundTransform.position = nextPos;
        }
        else if (deltaY.y > 0 && nextPos.y < YUpperLimit)
        {
            _backgroundTransform.position = nextPos;
        }
    }

    /// <summary>
    /// Moves the root by the camera's x change since the last call, scaled by ParallaxEffectSpeed
    /// and frame time, then recycles at most one layer per side. Does nothing when no camera is
    /// assigned.
    /// </summary>
    public void ApplyParallaxEffect()
    {
        if (CameraTransform != null)
        {
            var xDifference = CameraTransform.position.x - _lastCameraX;
            _backgroundTransform.position += (Vector3.right * (xDifference * ParallaxEffectSpeed * Time.deltaTime));
            _lastCameraX = CameraTransform.position.x;
            
            // Camera within ViewZone of the leftmost layer, or past it: bring the rightmost layer
            // around to the left.
            if (CameraTransform.position.x < (_layers[_leftIndex]).transform.position.x + ViewZone)
            {
                ScrollLeft();
            }
            if (CameraTransform.position.x > (_layers[_rightIndex]).transform.position.x - ViewZone)
            {
                ScrollRight();
            }
        }
    }

    /// <summary>
    /// Velocity-driven variant: translates along the root's local x, since Translate defaults to
    /// self space, and applies vertical parallax from velocity.y. It leaves _lastCameraX unchanged,
    /// so a later parameterless call measures camera movement since that overload last ran or since
    /// Init.
    /// </summary>
    public void ApplyParallaxEffect(Vector2 velocity)
    {
        if(CameraTransform != null)
        {
            _backgroundTransform.Translate(Vector3.right * velocity.x * ParallaxEffectSpeed * Time.deltaTime);
            ApplyParallaxToY(velocity.y);

            if (CameraTransform.position.x < (_layers[_leftIndex]).transform.position.x + ViewZone)
            {
                ScrollLeft();
            }
            if (CameraTransform.position.x > (_layers[_rightIndex]).transform.position.x - ViewZone)
            {
                ScrollRight();
            }
        }
    }

    /// <summary>
    /// Layer sprites and positions are applied first. Piece children are restyled and branches
    /// hidden only when the preset has no layer sprites, so a preset with layer sprites leaves
    /// pieces and branches as they were.
    /// </summary>
    public void ChangeModeToSpring()
    {
        YUpperLimit = SpringData.ParallaxYUpperLimit;
        YLowerLimit = SpringData.ParallaxYLowerLimit;
        BackgroundSize = SpringData.BackgroundSize;
        ParallaxEffectSpeed = SpringData.ParallaxEffectSpeed;
        ParallaxYSpeed = SpringData.ParallaxYSpeed;

        SetParallaxItemSprites(SpringData.ParallaxItemSprites);
        SetParallaxItemPositions(SpringData.ParallaxPiecePositions);
        
        if (SpringData.ParallaxItemSprites.Length == 0)
        {
            SetPieceChildPositions(FirstPieceChildTransforms, SpringData.FirstPieceChildPositions);
            SetPieceChildSprites(FirstPieceChildTransforms, SpringData.FirstPieceChildSprites);
            SetPieceChildScales(FirstPieceChildTransforms, SpringData.FirstPieceChildScales);

            SetPieceChildPositions(SecondPieceChildTransforms, SpringData.SecondPieceChildPositions);
            SetPieceChildSprites(SecondPieceChildTransforms, SpringData.SecondPieceChildSprites);
            SetPieceChildScales(SecondPieceChildTransforms, SpringData.SecondPieceChildScales);

            SetPieceChildPositions(ThirdPieceChildTransforms, SpringData.ThirdPieceChildPositions);
            SetPieceChildSprites(ThirdPieceChildTransforms, SpringData.ThirdPieceChildSprites);
            SetPieceChildScales(ThirdPieceChildTransforms, SpringData.ThirdPieceChildScales);
            
            ActivateBranches(false);
        }
 
    }

    /// <summary>
    /// Same steps as the spring preset, except that branches are shown rather than hidden when the
    /// preset has no layer sprites.
    /// </summary>
    public void ChangeModeToWinter()
    {
        YUpperLimit = WinterData.ParallaxYUpperLimit;
        YLowerLimit = WinterData.ParallaxYLowerLimit;
        BackgroundSize = WinterData.BackgroundSize;
        ParallaxEffectSpeed = WinterData.ParallaxEffectSpeed;
        ParallaxYSpeed = WinterData.ParallaxYSpeed;
        
        SetParallaxItemSprites(WinterData.ParallaxItemSprites);
        SetParallaxItemPositions(WinterData.ParallaxPiecePositions);
        
        if (WinterData.ParallaxItemSprites.Length == 0)
        {
            ActivateBranches(true);
            
            SetPieceChildPositions(FirstPieceChildTransforms, WinterData.FirstPieceChildPositions);
            SetPieceChildSprites(FirstPieceChildTransforms, WinterData.FirstPieceChildSprites);
            SetPieceChildScales(FirstPieceChildTransforms, WinterData.FirstPieceChildScales);
            
            SetPieceChildPositions(SecondPieceChildTransforms, WinterData.SecondPieceChildPositions);
            SetPieceChildSprites(SecondPieceChildTransforms, WinterData.SecondPieceChildSprites);
            SetPieceChildScales(SecondPieceChildTransforms, WinterData.SecondPieceChildScales);

            SetPieceChildPositions(ThirdPieceChildTransforms, WinterData.ThirdPieceChildPositions);
            SetPieceChildSprites(ThirdPieceChildTransforms, WinterData.ThirdPieceChildSprites);
            SetPieceChildScales(ThirdPieceChildTransforms, WinterData.ThirdPieceChildScales);
        }
    }

    /// <summary>
    /// Same steps as the spring preset, hiding branches when the preset has no layer sprites.
    /// </summary>
    public void ChangeModeToDesert()
    {
        YUpperLimit = DesertData.ParallaxYUpperLimit;
        YLowerLimit = DesertData.ParallaxYLowerLimit;
        BackgroundSize = DesertData.BackgroundSize;
        ParallaxEffectSpeed = DesertData.ParallaxEffectSpeed;
        ParallaxYSpeed = DesertData.ParallaxYSpeed;
        
        SetParallaxItemSprites(DesertData.ParallaxItemSprites);
        SetParallaxItemPositions(DesertData.ParallaxPiecePositions);
        
        if (DesertData.ParallaxItemSprites.Length == 0)
        {
            SetPieceChildPositions(FirstPieceChildTransforms, DesertData.FirstPieceChildPositions);
            SetPieceChildSprites(FirstPieceChildTransforms, DesertData.FirstPieceChildSprites);
            SetPieceChildScales(FirstPieceChildTransforms, DesertData.FirstPieceChildScales);
            
            SetPieceChildPositions(SecondPieceChildTransforms, DesertData.SecondPieceChildPositions);
            SetPieceChildSprites(SecondPieceChildTransforms, DesertData.SecondPieceChildSprites);
            SetPieceChildScales(SecondPieceChildTransforms, DesertData.SecondPieceChildScales);
            
            SetPieceChildPositions(ThirdPieceChildTransforms, DesertData.ThirdPieceChildPositions);
            SetPieceChildSprites(ThirdPieceChildTransforms, DesertData.ThirdPieceChildSprites);
            SetPieceChildScales(ThirdPieceChildTransforms, DesertData.ThirdPieceChildScales);
            
            ActivateBranches(false);
        }
    }

    /// <summary>
    /// An empty array keeps the current sprites; otherwise sprites is indexed once per layer, so it
    /// needs at least _layers.Length entries and each layer needs a SpriteRenderer.
    /// </summary>
    private void SetParallaxItemSprites(Sprite[] sprites)
    {
        if (sprites.Length > 0)
        {
            for (int i = 0; i < _layers.Length; i++)
            {
                _layers[i].GetComponent<SpriteRenderer>().sprite = sprites[i];
            }
        }
    }
    
    /// <summary>
    /// Sets world positions for the first positions.Length layers, with z set to 0 by the Vector2
    /// conversion. The scroll indices are not reset here.
    /// </summary>
    private void SetParallaxItemPositions(Vector2[] positions)
    {
        for (int i = 0; i < positions.Length; i++)
        {
            _layers[i].position = positions[i];
        }
    }

    /// <summary>
    /// Equal counts set world positions. Fewer positions set local positions on the leading
    /// children and deactivate the rest. More positions than children change nothing. Nothing here
    /// calls SetActive(true), so a child hidden under one preset stays hidden under later ones.
    /// </summary>
    private void SetPieceChildPositions(Transform[] transforms, Vector2[] positions)
    {
        if (positions.Length == transforms.Length)
        {
            for (int i = 0; i < positions.Length; i++)
            {
                transforms[i].position = positions[i];
            }
        }
        else if (positions.Length < transforms.Length)
        {
            for (int i = 0; i < positions.Length; i++)
            {
                transforms[i].localPosition = positions[i];
            }

            for (int i = positions.Length; i < transforms.Length; i++)
            {
                transforms[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Assigns sprites to the first sprites.Length children; each needs a SpriteRenderer, and
    /// sprites must not be longer than renderers.
    /// </summary>
    private void SetPieceChildSprites(Transform[] renderers, Sprite[] sprites)
    {
        for(int i = 0; i < sprites.Length; i++)
        {
            renderers[i].GetComponent<SpriteRenderer>().sprite = sprites[i];
        }
    }

    /// <summary>
    /// Scales come from Vector2, so each z scale becomes 0; scales must not outnumber transforms.
    /// </summary>
    private void SetPieceChildScales(Transform[] transforms, Vector2[] scales)
    {
        for (int i = 0; i < scales.Length; i++)
        {
            transforms[i].localScale = scales[i];
        }
    }
    
    /// <summary>
    /// A null Branches array is skipped; its elements are not checked.
    /// </summary>
    public void ActivateBranches(bool isActive)
    {
        if (Branches != null)
        {
            for (int i = 0; i < Branches.Length; i++)
            {
                Branches[i].SetActive(isActive);
            }
        }
    }
    
}
