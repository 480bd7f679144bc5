/*
 * Turns CSV text into a grid indexed as row, then column. The grid is as wide as the longest line,
 * so cells past the end of a shorter line stay null. A quoted field loses its outer quotes, and a
 * doubled quote inside any cell becomes a single one.
 */
using UnityEngine;
using System.Text.RegularExpressions;
using System.Linq;

public class LibCsvParser : MonoBehaviour
{
    public static string[,] CSVLoad(ref TextAsset csvtext)
    {
        return SplitCsvGrid(csvtext.text);
    }

    public static string[,] CSVLoad(string csvtext)
    {
        return SplitCsvGrid(csvtext);
    }

    // CSVテキスト全体を2次元文字列配列にして返すサンプル
    public static string[,] SplitCsvGrid(string csvText)
    {

        // CRLF and LF endings both split into lines; a trailing newline ends the last line.
        string[] lines = csvText.Replace("\r", "").TrimEnd("\n"[0]).Split("\n"[0]);

        // 列数を取得
        int cols = 0;

        int i;
        // Each line is split once; the longest line sets the column count.
        string[][] lineCells = new string[lines.Length][];
        // A blank line in the middle gives no cells and becomes a row of nulls.
        for (i = 0; i < lines.Length; ++i)
        {

            string[] cells = lineCells[i] = SplitCsvLine(lines[i]);

            cols = Mathf.Max(cols, cells.Length);
        }

        string[,] outputGrid = new string[lines.Length, cols];

        for (i = 0; i < lines.Length; ++i)
        {
            string[] cells = lineCells[i];



            for (int j = 0; j < cells.Length; ++j)
            {
                outputGrid[i, j] = cells[j];

                // For example, a quoted field "say ""hi""" is captured as say ""hi"" and stored as
                // say "hi". This replacement runs on unquoted cells too.
                outputGrid[i, j] = outputGrid[i, j].Replace("\"\"", "\"");

            }
        }

        return outputGrid;
    }



    // 1行をカンマ区切りで配列にして返す
    public static string[] SplitCsvLine(string line)
    {
        // Each match is one field: an empty field before a comma, a quoted field that may hold
        // commas and doubled quotes, or a plain run of characters up to the next comma.
        // ExplicitCapture makes x group 1. For example, a,,b gives a, an empty string and b, while
        // a trailing comma adds no empty last field.
        return (from Match m in Regex.Matches(line,
                                    @"(((?<x>(?=[,\r\n]+))|""(?<x>([^""]|"""")+)""|(?<x>[^,\r\n]+)),?)",
                                    RegexOptions.ExplicitCapture)
                select m.Groups[1].Value).ToArray();
    }

}
