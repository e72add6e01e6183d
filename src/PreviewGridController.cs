/*
 * Rebuilds a small grid of GridHeight times GridWidth square placeholder cells inside a
 * GridLayoutGroup. UpdateValues destroys the previous cells, sets the column count to GridWidth
 * and creates new cells sized to fit a fixed total width.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PreviewGridController : MonoBehaviour
{
    private GridLayoutGroup previewGrid;

    private Object PreviewGridCellPrefab { get; set; }
    private IList<GameObject> PreviewGridCellObjects { get; set; }

    public int GridHeight { get; set; }
    public int GridWidth { get; set; }

    void Awake()
    {
        PreviewGridCellPrefab = Resources.Load("Prefabs/PreviewGridCell");
        PreviewGridCellObjects = new List<GameObject>();

        previewGrid = gameObject.GetComponent<GridLayoutGroup>();
    }

    private void Populate()
    {
        int totalCellCount = GridHeight * GridWidth;

        int totalWidth = 106;
        int padding = 2;
        // Integer division fits GridWidth cells and their gaps into 106 units. With a width of 5,
        // (106 - 4*2) / 5 = 19, so the row takes 5*19 + 4*2 = 103. A width of 0 throws
        // DivideByZeroException.
        int cellSizeWidth = (totalWidth - ((GridWidth - 1) * padding)) / GridWidth;

        previewGrid.cellSize = new Vector2(cellSizeWidth, cellSizeWidth);
        previewGrid.spacing = new Vector2(padding, padding);

        // A total of zero or less creates no cells.
        if (totalCellCount > 0)
        {
		    for (int i = 0; i < totalCellCount; i++)
            {
                GameObject newObject = Instantiate(PreviewGridCellPrefab) as GameObject;
                newObject.transform.SetParent(previewGrid.transform, false);
                PreviewGridCellObjects.Add(newObject);
		    }
        }
    }

    private void Clear()
    {
        if (previewGrid != null && PreviewGridCellObjects != null)
        {
            foreach(GameObject gameObject in PreviewGridCellObjects)
            {
                Destroy(gameObject);
            }
            PreviewGridCellObjects.Clear();
        }
    }

    public void UpdateValues()
    {
        this.Clear();

        // Sets the column count so the cells wrap into rows of GridWidth.
        previewGrid.constraintCount = GridWidth;
        this.Populate();
    }
}
