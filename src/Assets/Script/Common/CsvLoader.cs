/*
 * Loads a comma-separated text resource and serves its cells by row index, by numeric id or by
 * column name. CsvLoad requests the file from ResourceLoader asynchronously. On completion the
 * text is parsed, isActive is set and the caller's callback receives the resource. Parsing keeps
 * the first kept row as the header, pairs each later kept row with its id in idList, and builds
 * columnList from the header. Id lookups use binary search until an id arrives out of ascending
 * order, then switch to a linear search.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;

public class CsvLoader : MonoBehaviour {
    private enum AccessMode
    {
        SotrIdx,
        CheckId,
    }

    /// <summary>
    /// Starts as SotrIdx; CsvSetStrArray switches it to CheckId for good once an id is smaller than
    /// the one before it.
    /// </summary>
    private AccessMode accessMode = AccessMode.SotrIdx;
    public bool isActive = false;
    public string csvFileName;
    public List<string> columnList = new List<string>();
    public List<string> rowList = new List<string>();
    /// <summary>
    /// Entry 0 is 0 for the header row, so id 0 finds the header.
    /// </summary>
    public List<int> idList = new List<int>();

    System.Action<ResourceData> lfDel = null;

    public int RowCount {
        get
        {
            return rowList.Count;
        }
    }

    public int ColumnCount {
        get
        {
            return columnList.Count;
        }
    }


    public int ColumnCount2Id(int id ){
        int idx =  RowId2Idx(id);
        if (idx >= 0) {
            return GetRow(idx).Length;
        } else {
            return 0;
        }
    }

    /// <summary>
    /// Indexes outside 1 to RowCount-1, including 0 and negatives, fall back to the header row;
    /// with 4 rows, GetRow(9) returns the header's fields.
    /// </summary>
    public string[] GetRow(int row_idx)
    {
        if (RowCount > row_idx && row_idx > 0) {
            return rowList[row_idx].Split(new char[]{','});
        } else {
            return rowList[0].Split(new char[]{','});
        }
    }

    /// <summary>
    /// Positions count only non-empty header names; -1 means not found.
    /// </summary>
    public int ColumnName2Idx(string column_name)
    {
        int idx = 0;
        foreach(string column in columnList){
            if(column.CompareTo(column_name) == 0){
                return idx;
            }
            idx++;
        }

        return -1;
    }

	/// <summary>
	/// 基本的に0で固定してるのでソートインデックスの二分探査
	/// ソートされてないIDは１で測り直すといいかも
	/// </summary>
    public int RowId2Idx(int id)
    {
        // Example: with idList 0,10,20,30, id 20 gives 2, the index for GetRow. A missing id gives
        // a negative number in both modes, since BinarySearch returns the complement of the
        // insertion point, so callers test for >= 0.
        if (accessMode == AccessMode.SotrIdx) {
            return idList.BinarySearch(id);
        }
        return idList.IndexOf(id);
    }

    public string GetParam2Id(int id , int c_idx)
    {
        int row_idx = RowId2Idx(id);
        if (row_idx >= 0) {
            string[] row = GetRow(row_idx);
            if (row.Length > c_idx) {
                return row[c_idx];	
            }
        }
		Debug.LogWarning("CSV GetParam2Id id,no error/"+id+"/"+c_idx);
        return string.Empty;
    }

    public string GetParam2TextId(int text_id, int no)
    {
        int text_idx = RowId2Idx(text_id);
        if (text_idx < 0) {
			// An underscore marks a missing id or column, unlike the empty string from
			// GetParam2Id.
			return "_";
        }
        string[] row = GetRow(text_idx);
        if (row.Length <= no) {
			return "_";
        }
		return ReplaceKotodamaString(row[no]);
    }

	public static string ReplaceKotodamaString(string ret_str)
	{
		StringBuilder builder = new StringBuilder(ret_str);
		if (ret_str.Contains("@coin@")) {
			builder.Replace("@coin@", KotodamaDataManager.coin.ToString());
		}
		if (ret_str.Contains("@money@")) {
			builder.Replace("@money@", KotodamaDataManager.money.ToString());		
		}
		if (ret_str.Contains("@crystal@")) {
			builder.Replace("@crystal@", KotodamaDataManager.crystal.ToString());		
		}
		if (ret_str.Contains("<USER>")) {
			builder.Replace("<USER>", KotodamaDataManager.u_user.name);		
		}
		if (ret_str.Contains("@USER@")) {
			builder.Replace("@USER@", KotodamaDataManager.u_user.name);		
		}
		if (ret_str.Contains("@production@")) {
			builder.Replace("@production@", KotodamaDataManager.u_user.productionName);		
		}
		if (ret_str.Contains("@userCode@")) {
			builder.Replace("@userCode@", KotodamaDataManager.u_user.userCode);		
		}	
		if(ret_str.Contains("@chara@") && SingletonMonoBehaviour<GameMain>.IsObj && SingletonMonoBehaviour<GameMain>.instance.paramInit){
			builder.Replace("@chara@", Brinotor.KotodamaCommon.myStatus.GetSeiyu().Name);
		}
		builder.Replace("\\n", "\n");
		return builder.ToString();
	}

    public string GetParam(int row_idx, string column_name)
    {
        int column_idx = ColumnName2Idx(column_name);
        if (column_idx != -1) {
            string[] row = GetRow(row_idx);
            if (row.Length > column_idx) {
                return GetRow(row_idx)[column_idx];
            }
            // Reached only for a row with fewer fields than the column's position; returns the raw
            // row text with an error prefix.
            return "error:" + rowList[row_idx];
        }
        return string.Empty;
    }

    public string GetParam(int row_idx, int c_idx)
    {
        // No bounds check on c_idx; an index past the row's last field throws.
        return GetRow(row_idx)[c_idx];
    }

	public void CsvLoad(string resource_filename, System.Action<ResourceData> lf_del)
	{
    	csvFileName = resource_filename;
		lfDel = lf_del;
		// The callback runs later from LoadingFinishDelegate, after parsing.
		SingletonMonoBehaviour<ResourceLoader>.instance.LoadResourceAsync(resource_filename, LoadingFinishDelegate, CacheLevel.Normal);
	}

	void LoadingFinishDelegate(ResourceData resData)
	{
		TextAsset csv = resData.obj as TextAsset;
		CsvSet(csv);
		isActive = true;

		if(lfDel != null)
		{
			lfDel(resData);
		}
	}

	public void CsvSet(TextAsset txtAsset)
	{
		// Every double quote and carriage return is stripped before splitting on line feeds, so
		// quoted fields holding commas are split like any other.
		string source = txtAsset.text.Replace("\"", string.Empty); 

		String[] srcArray = source.Replace("\r", string.Empty).Split('\n');

        CsvSetStrArray(srcArray);
	}

    /// <summary>
    /// Appends to the existing lists, so a second call adds to earlier data.
    /// </summary>
    public void CsvSetStrArray(string[] strArrayData)
    {
        foreach (string rowString in strArrayData) {
            string row = rowString.Replace("\n", "");

    		if (row.Length > 0) {
          		string[] item = row.Split (',');

        		// Rows with fewer than two fields are skipped.
        		if (item.Length > 1) {
					// 念の為ソートしつつ作り出しているかチェック
					rowList.Add(row);
                    if(rowList.Count == 1)
                    {
    						// 最初のは先頭から位置決めすることにしたので入れる
    						idList.Add ( 0 );
                    }
                    else 
                    {
						try
						{
			                int id =  int.Parse(item[0]);

		                    // Rows whose id is zero or negative are taken back out of rowList.
		                    if (id > 0) {
		                        // An id equal to the previous one keeps the mode; only a smaller
		                        // one switches it.
		                        if (id < idList[idList.Count - 1])
		                        {
		                            Debug.Log("Wornning:Idがソートされていません:" + item[0]);
									// ソートしてないCSVを見つけたら切り替え
									accessMode = AccessMode.CheckId;
		                        } 
		                        idList.Add(id);
							}
							else
							{
								rowList.RemoveAt(rowList.Count - 1);
							}
						}
						catch(FormatException)
						{
							Debug.Log("Error:Idではない文字列が発生しました:" + item[0]);
                        }
                    }
				}
    		}
        }

		// Column names come from the header row; empty names are skipped.
		if (rowList.Count > 0) {
      		strArrayData = rowList [0].Split (',');
          	foreach (string column in strArrayData) {
    			if (column.Length > 0) {
              		columnList.Add(column);
   	       		}
     		}
		}
    }

	// Use this for initialization
	void Start () {
	
	}
}
