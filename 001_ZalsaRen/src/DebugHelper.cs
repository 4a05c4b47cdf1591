/*
 * Prints a ListView's width and each column's width to the console as C# assignment statements,
 * one line per value.
 */
using System;
using System.Windows.Forms;

internal class DebugHelper
{
	public static void ListViewCol(ListView lview)
	{
		Console.WriteLine(lview.Name + ".Width = " + lview.Width.ToString() + ";");
		for (int i = 0; i < lview.Columns.Count; ++i)
		{
			Console.WriteLine(lview.Name + ".Columns[" + i.ToString() + "].Width = " + lview.Columns[i].Width.ToString() + ";");
		}
	}
}
