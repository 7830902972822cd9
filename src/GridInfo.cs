/*
 * Unity asset storing every puzzle's lines and columns in flat parallel arrays, sliced per puzzle
 * by the Count arrays.
 */
using UnityEngine;

public class GridInfo : ScriptableObject
{
    public int[] Lines;
    public int[] Columns;

    public int[] LinesIDs;
    public int[] ColumnsIDs;

    public int[] LinesStartIDs;
    public int[] ColumnsStartIDs;

    public int[] LinesCount;
    public int[] ColumnsCount;

    public int[] LinesDim;
    public int[] ColumnsDim;

}
