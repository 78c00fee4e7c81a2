/*
 * Tests the paper list store: a save and load round trip through XML, that loading a missing file
 * keeps the current list, and that out-of-range positions and unknown names find no paper.
 */
using System;
using System.IO;
using Xunit;

namespace alviDor.Tests
{
	public class FormManageTests
	{
		static FormData Paper(string productNumber, string name, float printWidth)
		{
			var paper = new FormData();
			paper.ProductNumber = productNumber;
			paper.Name = name;
			paper.PrintWidth = printWidth;
			// Every paper built here has the same print height.
			paper.PrintHeight = 277;
			return paper;
		}

		[Fact]
		public void SaveThenLoadGivesTheSamePapers()
		{
			string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xml");
			var saved = new FormManage();
			saved.FormInfo.FormList.Add(Paper("P-1", "用紙 A", 190));
			saved.FormInfo.FormList.Add(Paper("P-2", "用紙 B", 277.5f));
			saved.SaveToXML(path);

			var loaded = new FormManage();
			loaded.LoadFromXML(path);

			Assert.Equal(2, loaded.FormInfo.FormList.Count);
			// The display name is the product number and name joined by a space, and GetPaperIdx
			// maps that name back to its position.
			Assert.Equal("P-2 用紙 B", loaded.GetPaperName(1));
			Assert.Equal(277.5f, loaded.FormInfo.FormList[1].PrintWidth);
			Assert.Equal(1, loaded.GetPaperIdx(loaded.GetPaperName(1)));
		}

		[Fact]
		public void MissingFileKeepsThePreviousList()
		{
			var manage = new FormManage();
			manage.FormInfo.FormList.Add(Paper("P-1", "用紙 A", 190));

			// A fresh GUID file name ensures the file does not exist.
			manage.LoadFromXML(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xml"));

			Assert.Equal("P-1 用紙 A", manage.GetPaperName(0));
		}

		[Fact]
		public void UnknownPositionsAndNamesFindNoPaper()
		{
			var manage = new FormManage();
			manage.FormInfo.FormList.Add(Paper("P-1", "用紙 A", 190));

			// GetPaperName returns null for positions outside 0 to Count-1.
			Assert.Null(manage.GetPaperName(-1));
			Assert.Null(manage.GetPaperName(1));
			Assert.Equal(-1, manage.GetPaperIdx("P-9 用紙 Z"));
		}
	}
}
