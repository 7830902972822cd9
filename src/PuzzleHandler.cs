/*
 * Splits the flat GridInfo arrays into per-puzzle line and column records in Awake, then answers
 * lookups for the puzzle chosen in the static s_CurrentPuzzle. FillLines and FillColumns append
 * that puzzle's entries to caller lists and return its dimension. The Get...ById methods read the
 * CelebrityInfo arrays by celebrity index. Awake must run before any Fill call, since the jagged
 * arrays are built only there.
 */
using UnityEngine;
using System.Collections.Generic;

public class PuzzleHandler : MonoBehaviour
{
    /// <summary>
    /// Static, so MainMenu.LoadLevel sets it without a reference; one value is shared by every
    /// PuzzleHandler.
    /// </summary>
    public static int s_CurrentPuzzle = 0;
    public CelebrityInfo CelebrityDatas;
    public GridInfo GridDatas;
    private int Count;
    /// <summary>
    /// One puzzle line: its grid line, its start position, and in NameId the celebrity index into
    /// CelebrityInfo.
    /// </summary>
    private struct LineStr
    {
        public int LineId;
        public int StartId;
        public int NameId;
    }
    private struct ColumnStr
    {
        public int ColumnId;
        public int StartId;
        public int NameId;
    }

    private LineStr[][] LineIds;
    private ColumnStr[][] ColumnIds;

    private void Awake()
    {
        // The number of puzzles comes from LinesCount; ColumnsCount must have at least as many
        // entries.
        Count = GridDatas.LinesCount.Length;

        LineIds = new LineStr[Count][];
        ColumnIds = new ColumnStr[Count][];

        int i = 0;
        // Running offsets into the flat arrays, where puzzle i starts after all entries of earlier
        // puzzles. Example: LinesCount {3, 2} gives puzzle 0 Lines[0..2] and puzzle 1 Lines[3..4].
        int nextLine = 0;
        int nextColumn = 0;
        for (; i < Count; ++i)
        {
            int nLine = GridDatas.LinesCount[i];
            int nColumn = GridDatas.ColumnsCount[i];

            LineIds[i] = new LineStr[nLine];

            //filling
            for (int j = 0; j < nLine; ++j)
            {
                // Lines, LinesStartIDs and LinesIDs are parallel and must each hold at least the
                // sum of LinesCount.
                LineIds[i][j].LineId = GridDatas.Lines[nextLine + j];
                LineIds[i][j].StartId = GridDatas.LinesStartIDs[nextLine + j];
                LineIds[i][j].NameId = GridDatas.LinesIDs[nextLine + j];
            }

            nextLine += nLine;

            ColumnIds[i] = new ColumnStr[nColumn];

            //filling
            for (int j = 0; j < nColumn; ++j)
            {
                ColumnIds[i][j].ColumnId = GridDatas.Columns[nextColumn + j];
                ColumnIds[i][j].StartId = GridDatas.ColumnsStartIDs[nextColumn + j];
                ColumnIds[i][j].NameId = GridDatas.ColumnsIDs[nextColumn + j];
            }
            nextColumn += nColumn;
        }
    }
    private void Update()
    {
    }

    public void SetCurrentPuzzle(int val)
    {
        s_CurrentPuzzle = val;
    }

    /// <summary>
    /// The four lists are only appended to, never cleared, and stay aligned entry by entry.
    /// s_CurrentPuzzle must be below the puzzle count.
    /// </summary>
    public int FillLines(ref List<string> _LisNames, ref List<int> _LisQuestLines, ref List<int> _LisLines, ref List<int> _LisStartIDs)
    {
        int nLines = GridDatas.LinesCount[s_CurrentPuzzle];
        int Dim = GridDatas.LinesDim[s_CurrentPuzzle];
        for (int i = 0; i < nLines; ++i)
        {
            // NameId both picks the name text and is stored as the question index.
            string Name = CelebrityDatas.Names[LineIds[s_CurrentPuzzle][i].NameId];
            _LisNames.Add(Name);
            _LisQuestLines.Add(LineIds[s_CurrentPuzzle][i].NameId);
            _LisLines.Add(LineIds[s_CurrentPuzzle][i].LineId);
            _LisStartIDs.Add(LineIds[s_CurrentPuzzle][i].StartId);
        }
        return Dim;
    }

    /// <summary>
    /// Mirrors FillLines for columns and returns ColumnsDim for the current puzzle.
    /// </summary>
    public int FillColumns(ref List<string> _LisNames, ref List<int> _LisQuestColumns, ref List<int> _LisColumns, ref List<int> _LisStartIDs)
    {
        int nColumns = GridDatas.ColumnsCount[s_CurrentPuzzle];
        int Dim = GridDatas.ColumnsDim[s_CurrentPuzzle];
        for (int i = 0; i < nColumns; ++i)
        {
            string Name = CelebrityDatas.Names[ColumnIds[s_CurrentPuzzle][i].NameId];
            _LisNames.Add(Name);
            _LisQuestColumns.Add(ColumnIds[s_CurrentPuzzle][i].NameId);
            _LisColumns.Add(ColumnIds[s_CurrentPuzzle][i].ColumnId);
            _LisStartIDs.Add(ColumnIds[s_CurrentPuzzle][i].StartId);
        }
        return Dim;
    }

    public Sprite GetImageById(int index)
    {
        return CelebrityDatas.Images[index];
    }

    public string GetNameById(int index)
    {
        return CelebrityDatas.Names[index];
    }

    public int GetFassilaById(int index)
    {
        return CelebrityDatas.Fassila[index];
    }

    /// <summary>
    /// infoId 0 and 1 select Questions1 and Questions2; any other value, negatives included,
    /// selects Questions3.
    /// </summary>
    public string GetInfoById(int index, int infoId)
    {
        if (infoId == 0)
        {
            return CelebrityDatas.Questions1[index];
        }
        else if (infoId == 1)
        {
            return CelebrityDatas.Questions2[index];
        }
        else
        {
            return CelebrityDatas.Questions3[index];
        }
    }
}
