/*
 * Keeps a 5 by 5 occupancy grid of game objects laid out on five row transforms under m_Rows, 60
 * units apart in z, with cells 80 units apart in x centred on zero. CreateGrids must run before
 * the other methods, because it builds the rows and the array and fills emptyList with every cell.
 * emptyList holds the free cells encoded as y * HEIGHT + x. Add and remove keep it in step, which
 * lets FindEmptyRandom pick a free cell without scanning the array.
 */
using System.Collections.Generic;
using UnityEngine;

public class GridController : MonoBehaviour
{
    private const int WIDTH = 5;
    private const int HEIGHT = 5;
    private const float DISTANCE_X = 80f;
    private const float DISTANCE_Y = 60f;
    [SerializeField]
    private Transform m_Rows;

    private GameObject[,] m_Grids;
    private List<Transform> m_RowList = new List<Transform>();
    List<int> emptyList = new List<int>();

    public void CreateGrids()
    {
        DestroyGrids();
        CreateRows();
        CreateGridData();
        FillEmptyList();
    }

    private void DestroyGrids()
    {
        // Destroying each row also destroys the objects parented to it; m_Grids itself is replaced
        // afterwards by CreateGridData.
        foreach (var t in m_RowList)
        {
            Destroy(t.gameObject);
        }
        m_RowList.Clear();
    }

    private void CreateRows()
    {
        for (int y = 0; y < HEIGHT; y++)
        {
            var row = new GameObject("Row" + y);
            TransUtil.ResetTransformZ(row.transform, m_Rows, DISTANCE_Y*y);
            m_RowList.Add(row.transform);
        }
    }

    private void CreateGridData()
    {
        m_Grids = new GameObject[WIDTH, HEIGHT];
    }

    private void FillEmptyList()
    {
        emptyList.Clear();
        for (int i = 0; i < HEIGHT; i++)
        {
            for (int j = 0; j < WIDTH; j++)
            {
                // Produces indices 0 to 24; i * HEIGHT + j matches the y * HEIGHT + x encoding
                // because the grid is square.
                emptyList.Add(i * HEIGHT + j);
            }
        }
    }

    public void AddObjectAt(GameObject go, int id, int x, int y)
    {
        // An occupied cell is left unchanged and the new object is not placed.
        if (m_Grids[x, y] != null)
        {
            Debug.LogWarning("This cell is used already!");
            return;
        }

        m_Grids[x, y] = go;
        // Example: x 3 and y 2 remove index 13 from the free list.
        emptyList.Remove(y * HEIGHT + x);

        // leftX is -160, so columns 0 to 4 land at x -160, -80, 0, 80 and 160 within their row.
        float leftX = -DISTANCE_X*2;
        float posX = leftX + DISTANCE_X * x;

        TransUtil.ResetTransformXScaleZero(go.transform, m_RowList[y], posX);
    }

    public void RemoveObjectAt(int x, int y)
    {
        if (m_Grids[x, y] == null)
        {
            Debug.LogWarning("This cell is empty!");
            return;
        }
        m_Grids[x, y] = null;
        emptyList.Add(y * HEIGHT + x);
    }

    public bool FindEmptyRandom(out int x, out int y)
    {
        // With no free cell it returns false and sets both coordinates to 0.
        if (emptyList.Count == 0)
        {
            x = 0;
            y = 0;

            return false;
        }

        var idx = UnityEngine.Random.Range(0, emptyList.Count);
        // Decodes the index back: 13 gives x 13 % 5 = 3 and y 13 / 5 = 2.
        x = emptyList[idx] % HEIGHT;
        y = emptyList[idx] / HEIGHT;

        return true;
    }

    public int GetWidth()
    {
        return WIDTH;
    }

    public int GetHeight()
    {
        return HEIGHT;
    }

    public bool IsEmpty()
    {
        // True only when all 25 cells are free.
        return emptyList.Count == (HEIGHT * WIDTH);
    }

}
