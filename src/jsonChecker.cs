/*
 * Checks the structure of a JSON text fetched from lgameDatas session data without building any
 * objects. Characters are fed one at a time into s_stringList, which keeps only punctuation and
 * stands values in as n. After each character, findError looks for bad sequences and processPlace
 * folds finished pieces into n until nothing more folds. A well-formed object ends as the single
 * string n. All state is static and reset on each call, so checks must not overlap.
 */
using UnityEngine;

using System;


public class jsonChecker  {
	
	/// <summary>
	/// Returns "success", a message naming the 1-based line where a problem was seen, or an
	/// unknown-error text followed by the leftover tokens. Example: {"a":1,"b":[2]} reduces to
	/// {n,"":[] and then through {n,n and {n to n.
	/// </summary>
	public static string checkJsonFile( string fileName){
		string str = lgameDatas.Instance.getSessionData( fileName, ".json");
		if (str == null || str.Length == 0)
			return "read file failed";
		s_lines = str.Split('\n');
		s_currentLine = 0;
		s_currentIndex = 0;
		s_stringList = string.Empty;
		char a;
		while (getCh(out a)) {
			s_stringList += a;
			do
			{
				string err ;
				if( findError( out err))
				{
					return err;
				}
			}
			while( processPlace());
			
		}
		if (s_stringList == "n")
			return "success";
		return "未知错误" + s_stringList;
	}
	/// <summary>
	/// Each pattern is a token sequence that a valid text cannot yield: a value right after another
	/// value or a closed object (missing comma), a comma before a closer (trailing comma), or an
	/// object opened directly as a pair's value.
	/// </summary>
	static bool findError( out string err){
		err = string.Empty;
		string s = "n\"";
		if (s_stringList.Contains ("n\"") || s_stringList.Contains ("nn") || s_stringList.Contains ("}{") || s_stringList.Contains ("n{")) {
			err = "line:" + (s_currentLine + 1) + " 之前缺少结束符号";
			return true;
		}
		s = ",}";
		if ( s_stringList.Contains( s)){
			err = "line:" + (s_currentLine + 1) + " 之前多余的结束符号";
			return true;
		}
		s = ",]";
		if ( s_stringList.Contains( s)){
			err = "line:" + (s_currentLine + 1) + " 之前多余的结束符号";
			return true;
		}
		
		s = ":{";
		if( s_stringList.Contains( s))
		{
			err = "line:" + (s_currentLine + 1) +" 错误的符号:{";
			return true;
		}
		
		return false;
	}
	static string[] s_lines;
	static int s_currentLine;
	static int s_currentIndex;
	static string s_stringList;
	
	static  int m_step = 0;
	
	/// <summary>
	/// Applies one rewrite and returns true, so findError runs again between rewrites; patterns are
	/// tried in order, with whole pairs and arrays before comma joins.
	/// </summary>
	static bool processPlace(){
		string s = "\"\":[n]";
		if (s_stringList.Contains (s)) {
			s_stringList = s_stringList.Replace( s, "n");
			return true;
		}
		s = "\"\":[]";
		if (s_stringList.Contains (s)) {
			s_stringList = s_stringList.Replace( s, "n");
			return true;
		}
		s = "\"\":\"\"";
		if (s_stringList.Contains (s)) {
			s_stringList = s_stringList.Replace(s, "n");
			return true;
		}
		s = "\"\":n";
		if (s_stringList.Contains (s)) {
			s_stringList = s_stringList.Replace(s, "n");
			return true;
		}
		// A string followed by ',' or ']' is an array element: a key is followed by ':' and a
		// pair's value is collapsed above.
		s = "\"\",";
		if (s_stringList.Contains (s)) {
			s_stringList = s_stringList.Replace(s, "n,");
			return true;
		}
		s = "\"\"]";
		if (s_stringList.Contains (s)) {
			s_stringList = s_stringList.Replace(s, "n]");
			return true;
		}
		
		// Joins comma-separated values, so a run such as n,n,n shrinks to n over two passes.
		s = "n,n";
		if (s_stringList.Contains (s)) {
			s_stringList = s_stringList.Replace( s, "n");
			return true;
		}
		
		
		s = "{n}";
		if (s_stringList.Contains (s)) {
			s_stringList = s_stringList.Replace( s, "n");
			return true;
		}
		s = "{}";
		if (s_stringList.Contains (s)) {
			s_stringList = s_stringList.Replace( s, "n");
			return true;
		}
		return false;
	}
	/// <summary>
	/// Returns the next kept character, moving on across lines; returns false once every line has
	/// been read.
	/// </summary>
	static bool getCh (out char ch){
		ch = (char)0;
		while (ch == (char)0) {
			if (s_currentLine >= s_lines.Length)
				return false;
			if( s_currentIndex >= s_lines[ s_currentLine].Length){
				s_currentLine ++;
				s_currentIndex = 0;
			}
			else{
				// Only structural characters are kept; letters, digits and whitespace are skipped,
				// except that a bare value (number, true, false, null) after ':' stands as one "n".
				char nec = s_lines[ s_currentLine][ s_currentIndex ++];
				if( nec != ':' && nec != '"' && nec != ',' && nec != '{' &&
				   nec != '}' && nec != '[' && nec != ']'){
					if( s_stringList.EndsWith(":") && !char.IsWhiteSpace(nec)){
						ch = 'n';
						return true;
					}
					continue;
				}
				int curLen = s_stringList.Length;
				// Inside a value string (after :") every character except the closing quote is
				// dropped, so punctuation inside string values is ignored.
				if( curLen >= 2 && s_stringList[curLen - 1] == '"' && s_stringList[curLen - 2] == ':' && nec != '"')
					continue;
				ch = nec;
				return true;
			}
		}
		return false;
	}
}
