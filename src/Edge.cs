using UnityEngine;
using TMPro;
using Color = UnityEngine.Color;
using Vector2 = UnityEngine.Vector2;

/// <summary>
/// Draws a line between two nodes, with a weight label at its midpoint.
/// </summary>
[System.Serializable]
public class Edge : MonoBehaviour
{
    public Node StartNode;
    public Node EndNode;

    public float weight;

    TextMeshPro _weightText = default(TextMeshPro);
    private LineRenderer _lineRenderer = default(LineRenderer);
    private Material _lineMaterial = default(Material);

    /// <summary>
    /// Init must run before SetWeight, because SetWeight writes to the label that Init fetches.
    /// </summary>
    public void Setup(Node start, Node end)
    {
        // Places the edge at the midpoint of its ends, so nodes at (0,0) and (4,2) put it at
        // (2,1).
        CalculatePosition(start.GetPosition(), end.GetPosition());

        _lineRenderer = GetComponent<LineRenderer>();
        _lineRenderer.SetPosition(0, start.GetPosition());
        _lineRenderer.SetPosition(1, end.GetPosition());

        // Renderer.materials returns per-renderer copies, so a colour change affects only this
        // edge.
        _lineMaterial = _lineRenderer.materials[0];

        StartNode = start;
        EndNode = end;

        SetName();
    }
    public void Init(Transform edgesContainer)
    {
        transform.parent = edgesContainer;
        _weightText = GetComponent<TextMeshPro>();
    }

    void CalculatePosition(Vector2 v1, Vector2 v2)
    {
        Vector2 dif = v2 - v1;
        Vector2 halfDif = new Vector2(dif.x / 2, dif.y / 2);
        transform.localPosition = v1 + halfDif;
    }

    public void SetWeight(float w)
    {
        // Keeps three decimals, so 1.23456 becomes 1.235.
        weight = (float)System.Math.Round(w, 3);
        _weightText.text = weight.ToString();
    }

    /// <summary>
    /// The line is drawn only when both ends are set. Otherwise the name falls back to "Edge".
    /// </summary>
    public void EdgeDrawGismos()
    {
        if (StartNode != null && EndNode != null)
        {
            Gizmos.DrawLine(StartNode.transform.position, EndNode.transform.position);
            SetName();
        }
        else ResetName();
    }

    private void ResetName()
    {
        gameObject.name = "Edge";
    }

    void SetName()
    {
        // Appends the end IDs to the current name, so "Edge" with nodes 3 and 5 becomes "Edge 3 -
        // 5".
        gameObject.name = gameObject.name + " " + StartNode.GetID() + " - " + EndNode.GetID();
    }

    public void SetCalculated()
    {
        // Green marks an edge as calculated, and SetDefault restores white.
        _lineMaterial.color = Color.green;
    }

    public void SetDefault()
    {
        _lineMaterial.color = Color.white;
    }
}
