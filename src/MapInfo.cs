/*
 * Holds a grid's row and column counts and the width and height of one cell.
 */
using UnityEngine;

public class MapInfo : MonoBehaviour{
    public int m_Row;
    public int m_Col;

    public float m_CellWidth;
    public float m_CellHeight;
}
