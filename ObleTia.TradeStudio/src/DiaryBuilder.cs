/*
 * Builds a grid layout of the diary entries for one day from the dataset's tblDiary table.
 * RebuildDiary clears the shared lists and adds a four-column header row. It then adds one row of
 * cells for each matching entry and records default column widths and row heights as it goes.
 * Callers read the results through ColWidths, RowHeights, RowInfo, HeaderInfo and ColCount. DS
 * must be set before a rebuild; otherwise the resulting exception is caught and traced, and
 * nothing is built.
 */
using System;
using System.Collections;
using System.Data;
using ObleTia.TradeStudio.Base;
using ObleTia.TradeStudio.Tools.Utility;

namespace ObleTia.TradeStudio
{
  public class DiaryBuilder
  {
	    private DatasetTradeStudio _ds;
	    int _colCount;
	    ArrayList _colWidths=new ArrayList();
	    ArrayList _rowHeights=new ArrayList();
	    ArrayList _lastRowInfo=new ArrayList();
	    ArrayList _lastHeaderInfo=new ArrayList();

	    ArrayList _arrSpacers = new ArrayList();

	    public DiaryBuilder()
	    {} 

	    public ArrayList ColWidths 
	    {get {return _colWidths;}} 

	    public ArrayList RowHeights 
	    {get {return _rowHeights;}} 

	    public ArrayList RowInfo 
	    {
		    get {return _lastRowInfo;} 
		    set {_lastRowInfo = value;}
	    } 

	    public ArrayList HeaderInfo 
	    {
		    get {return _lastHeaderInfo;} 
		    set {_lastHeaderInfo = value;}
	    } 

	    public ArrayList SpacerRows 
	    {get {return _arrSpacers;}} 

	    public DatasetTradeStudio DS
	    {
		    set {_ds=value;}
	    }

	    public int ColCount {
		    get {return _colCount;}
	    }

	    public void RebuildDiary(DateTime selectedDate)
	    {
		    try
		    {
				//default values
			    const int COLWIDTHS = 140;
			    const int ROWHEIGHTS = 18;

			    ColWidths.Clear();
                RowInfo.Clear();
                HeaderInfo.Clear();
			    SpacerRows.Clear();
                RowHeights.Clear();

			    // The same header list goes into both HeaderInfo and RowInfo. So RowInfo[0] is the
			    // header, entry rows start at index 1, and each RowInfo entry has a matching
			    // RowHeights entry.
			    ArrayList headerRow=new ArrayList();
			    headerRow.Add(new DiaryCell(1,DiaryCell.CellType.Header,"Time"));
			    ColWidths.Add(COLWIDTHS);
			    headerRow.Add(new DiaryCell(1,DiaryCell.CellType.Header,"Subject"));
			    ColWidths.Add(COLWIDTHS);
			    headerRow.Add(new DiaryCell(1,DiaryCell.CellType.Header,"Attachments"));
			    ColWidths.Add(COLWIDTHS);
			    headerRow.Add(new DiaryCell(1,DiaryCell.CellType.Header,"Note type"));
                ColWidths.Add(COLWIDTHS);
                HeaderInfo.Add(headerRow);
			    RowInfo.Add(headerRow);
                RowHeights.Add(ROWHEIGHTS);

			    // The filter turns diaDateCreated into a string and compares its first
			    // strDate.Length characters with the short date plus a space. For example, a
			    // ten-character date gives an eleven-character prefix, so only entries whose text
			    // starts with that date and a space match.
			    string strDate = selectedDate.ToShortDateString() + " ";
			    string strWhere = String.Format("SUBSTRING(Convert(diaDateCreated, System.String), 1, {0}) = '{1}'",
				    strDate.Length, strDate);

			    // CurrentRows leaves deleted rows out, and the empty sort string keeps the default
			    // row order.
			    DataView vwDiary = new DataView(_ds.tblDiary,strWhere,"",DataViewRowState.CurrentRows);

			    foreach (DataRowView diaryRowView in vwDiary)
			    {
				    ArrayList thisRow=new ArrayList();
				    DatasetTradeStudio.tblDiaryRow drDiary=(DatasetTradeStudio.tblDiaryRow)diaryRowView.Row;
				    DateTime startTime=drDiary.diaDateCreated;
				    // The Attachments cell shows only the number of child rows reached through
				    // this relation, not their names.
				    DataRow[] drAtts = drDiary.GetChildRows(_ds.Relations["tblDiarytblAttachments"]);
				    // Each entry cell carries the diary GUID, so any cell can be traced back to
				    // its row in tblDiary.
				    thisRow.Add(new DiaryCell(1,DiaryCell.CellType.DateTime,startTime.ToShortTimeString(),drDiary.diaGUID));
				    thisRow.Add(new DiaryCell(1,DiaryCell.CellType.Subject,drDiary.diaSubject,drDiary.diaGUID));
				    thisRow.Add(new DiaryCell(1,DiaryCell.CellType.Attachment,drAtts.Length.ToString(),drDiary.diaGUID));
				    thisRow.Add(new DiaryCell(1,DiaryCell.CellType.Type,drDiary.diaType,drDiary.diaGUID));
				    RowInfo.Add(thisRow);
				    RowHeights.Add(ROWHEIGHTS);
			    }
			    // This is set only when the whole build succeeds. After an exception, ColCount
			    // keeps its old value while the lists may be partly filled.
			    _colCount = ColWidths.Count;
		    }
		    catch (Exception ex)
		    {TraceFormatter.TraceUnhandled(ex);}
	    } 

	    /// <summary>
	    /// Holds one grid cell: its kind, its text, a width (always 1 as built here) and the GUID
	    /// of its entry.
	    /// </summary>
	    public class DiaryCell
	    {
		    public enum CellType{Header,Subject,DateTime,Attachment,Text,Type,Empty};
		    private Guid _guidId;
		    private string _cellText;
		    private int _width;
		    private CellType _cellType;
		    public DiaryCell(int nWidth, CellType cellType, string text)
		    {
			    _cellType=cellType;
			    _width=nWidth;
			    _cellText=text;
			    // Guid.Empty marks cells that belong to no diary entry, such as the header cells.
			    _guidId=Guid.Empty;
		    }
		    public DiaryCell(int nWidth, CellType cellType, string text, Guid guidId)
		    {
			    _cellType=cellType;
			    _width=nWidth;
			    _cellText=text;
			    _guidId=guidId;
		    }
		    public Guid GuidId
		    {
			    get{return _guidId;}
			    set{_guidId=value;}
		    }
		    public string CellText
		    {
			    get{return _cellText;}
			    set{_cellText=value;}
		    }
		    public int Width
		    {
			    get{return _width;}
			    set{_width=value;}
			
		    }
		    public CellType cellType
		    {
			    get{return _cellType;}
			    set{_cellType=value;}
		    }
	    }
  }
}
