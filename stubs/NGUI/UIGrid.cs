// Stands in for NGUI's UIGrid: lays its active children out in cells, row by row, maxPerLine to a row (0: one row).
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public int maxPerLine;

    void Start()
    {
        Reposition();
    }

    // Child i (counting active ones) goes to column i % maxPerLine, row i / maxPerLine; rows go down.
    public void Reposition()
    {
        int index = 0;
        foreach (Transform child in transform.children.ToArray())
        {
            if (!child.gameObject.activeSelf)
            {
                continue;
            }
            int column = maxPerLine > 0 ? index % maxPerLine : index;
            int row = maxPerLine > 0 ? index / maxPerLine : 0;
            child.localPosition = new Vector3(cellWidth * column, -cellHeight * row, child.localPosition.z);
            index++;
        }
    }
}
