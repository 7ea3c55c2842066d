// Stands in for the CSV2Table editor plugin's code generator (global namespace): TableCodeGen.Generate(csv, className)
// reads the CSV header row and returns C# source of a table class whose Row has one string field per column, with
// Load(csv), GetAt(i) and Find_<first column>(value). Only what C2TDemo calls.
using System.Collections.Generic;
using System.Text;

public static class TableCodeGen
{
    public static string Generate(string csv, string className)
    {
        string header = (csv ?? "").Replace("\r", "").Split('\n')[0];
        var fields = new List<string>();
        foreach (string cell in header.Split(','))
        {
            var name = new StringBuilder();
            foreach (char c in cell.Trim().Trim('"'))
                name.Append(char.IsLetterOrDigit(c) || c == '_' ? c : '_');
            if (name.Length == 0) continue;
            if (char.IsDigit(name[0])) name.Insert(0, '_');
            fields.Add(name.ToString());
        }

        var sb = new StringBuilder();
        sb.AppendLine("using System.Collections.Generic;").AppendLine();
        sb.AppendLine("public class " + className).AppendLine("{");
        sb.AppendLine("\tpublic class Row").AppendLine("\t{");
        foreach (string f in fields) sb.AppendLine("\t\tpublic string " + f + ";");
        sb.AppendLine("\t}").AppendLine();
        sb.AppendLine("\tList<Row> rowList = new List<Row>();").AppendLine();
        sb.AppendLine("\tpublic void Load(string csv)").AppendLine("\t{");
        sb.AppendLine("\t\trowList.Clear();");
        sb.AppendLine("\t\tstring[] lines = csv.Replace(\"\\r\", \"\").Split('\\n');");
        sb.AppendLine("\t\tfor (int i = 1; i < lines.Length; i++)").AppendLine("\t\t{");
        sb.AppendLine("\t\t\tif (lines[i].Length == 0) continue;");
        sb.AppendLine("\t\t\tstring[] cells = lines[i].Split(',');");
        sb.AppendLine("\t\t\tRow row = new Row();");
        for (int i = 0; i < fields.Count; i++)
            sb.AppendLine("\t\t\tif (cells.Length > " + i + ") row." + fields[i] + " = cells[" + i + "];");
        sb.AppendLine("\t\t\trowList.Add(row);").AppendLine("\t\t}").AppendLine("\t}").AppendLine();
        sb.AppendLine("\tpublic int NumRows() { return rowList.Count; }").AppendLine();
        sb.AppendLine("\tpublic Row GetAt(int i) { return i < 0 || i >= rowList.Count ? null : rowList[i]; }");
        if (fields.Count > 0)
            sb.AppendLine().AppendLine("\tpublic Row Find_" + fields[0] + "(string find) { return rowList.Find(x => x." + fields[0] + " == find); }");
        sb.AppendLine("}");
        return sb.ToString();
    }
}
