using UnityEngine;
using System.Text.RegularExpressions;
using System.Linq;

public class LibCsvParser : MonoBehaviour
{
    public static string[,] CSVLoad(ref TextAsset csvtext)
    {
        string[,] tblData = SplitCsvGrid(csvtext.text);
        return tblData;
    }

    public static string[,] CSVLoad(string csvtext)
    {
        string[,] tblData = SplitCsvGrid(csvtext);
        return tblData;
    }

    // CSVテキスト全体を2次元文字列配列にして返すサンプル
    public static string[,] SplitCsvGrid(string csvText)
    {

        // Splits only on '\n'; a trailing '\r' is left on the line and the regex ignores it.
        string[] lines = csvText.Split("\n"[0]);

        // 列数を取得
        int cols = 0;

        int i;
        // Only the first line sets the column count, because the loop breaks after one pass.
        for (i = 0; i < lines.Length; ++i)
        {

            string[] cells = SplitCsvLine(lines[i]);

            cols = Mathf.Max(cols, cells.Length);

            break;
        }

        // The last line and the last column are left out. For example, 4 lines with 5 cells give a
        // 3 by 4 grid.
        string[,] outputGrid = new string[lines.Length - 1, cols - 1];

        for (i = 0; i < lines.Length - 1; ++i)
        {
            string[] cells = SplitCsvLine(lines[i]);



            // Rows with fewer cells leave the unused trailing entries null.
            for (int j = 0; j < cells.Length - 1; ++j)
            {
                outputGrid[i, j] = cells[j];

                // Turns doubled quotes in a quoted field back into one quote.
                outputGrid[i, j] = outputGrid[i, j].Replace("\"\"", "\"");

            }
        }

        return outputGrid;
    }



    // 1行をカンマ区切りで配列にして返す
    public static string[] SplitCsvLine(string line)
    {
        // A field is empty, quoted (doubled quotes allowed), or unquoted, with an optional
        // trailing comma.
        return (from Match m in Regex.Matches(line,
                                    @"(((?<x>(?=[,\r\n]+))|""(?<x>([^""]|"""")+)""|(?<x>[^,\r\n]+)),?)",
                                    RegexOptions.ExplicitCapture)
                select m.Groups[1].Value).ToArray();
    }

}
