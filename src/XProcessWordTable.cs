/*
 * On Start, loads a comma-separated word list from Resources and regroups the words into one line
 * per first letter, each headed by that lowercase letter. ConvertToDictionary then lowercases the
 * words, drops duplicates and words over m_oneWordLimitedLength, and sorts them by length into
 * _m_dic. Pressing L writes _m_dic to a text file. Pressing K sorts each letter's words into
 * queues by length and writes m_numOfSplitedFile files, each taking up to m_lengthOfWordsCount
 * words of every length per letter.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Object = UnityEngine.Object;

public class XProcessWordTable : MonoBehaviour
{
	/// <summary>
	/// Orders words by length alone. List.Sort is not stable, so words of equal length may be
	/// reordered.
	/// </summary>
	class WordComparer:IComparer<string>
	{
		public WordComparer()
		{
		}
		public int Compare (string a, string b)
		{
			if(a.Length>b.Length)
			{
				return 1;
			}
			else if(a.Length == b.Length)
			{
				return 0;
			}
			return -1;
		}
	}
	WordComparer _m_wordComparer = new WordComparer();
	public string m_readyToProcessFileName = "WordsTable_GEPT_Level1";
	public string m_ProcessedFileName = "WordsTable_GEPT_Level1";

	/// <summary>
	/// Up to this many words of each length, per letter, go into each split file.
	/// </summary>
	public int m_lengthOfWordsCount = 3;
	public int m_oneWordLimitedLength = 7;
	public int m_numOfSplitedFile = 3;
	
	// The output folder: the setting GAME_TABLE_OUT, else the current folder.
	private string _m_filePath = (System.Environment.GetEnvironmentVariable("GAME_TABLE_OUT") ?? ".") + "/";
	
	/// <summary>
	/// Keyed 0 to 25 by first letter. Each list starts with the bare letter, which sorts first as
	/// the only one-character word.
	/// </summary>
	private Dictionary<int,List<string>> _m_dic = new Dictionary<int, List<string>>();
	
	// Use this for initialization
	protected void Start ()
	{
		TextAsset ta = Resources.Load("Table/NonProcessWordTable/" + m_readyToProcessFileName) as TextAsset;
		// A missing asset leaves _m_dic empty. L then writes an empty file, and K throws on the
		// first _m_dic[i] lookup.
		if(ta != null)
		{
			ConvertToDictionaryEX(_m_dic,ta.text);
		}
	}
	
	// Update is called once per frame
	protected void Update ()
	{
		if(Input.GetKeyDown("l"))
		{
			SaveToFile(_m_dic,m_ProcessedFileName);
		}
		//按k键splite档并储存
		else if(Input.GetKeyDown("k"))
		{
			Dictionary<int,Dictionary<int,Queue<string>>> table = new Dictionary<int, Dictionary<int, Queue<string>>>();
			for(int i = 0;i <26 ;i++)
			{
				Dictionary<int,Queue<string>> classWords = new Dictionary<int, Queue<string>>();
				table.Add(i,classWords);
			}

			for(int i = 0;i < 26;i++)
			{
				classWordsToSubTable(_m_dic[i],table[i]);
			}

			for(int fileIndex = 0; fileIndex < m_numOfSplitedFile;fileIndex++)
			{
				Dictionary<int,List<string>> dicSplited = new Dictionary<int, List<string>>();
				// Each pass dequeues from the shared queues. With m_lengthOfWordsCount 3, file 0
				// gets the first three words of each length and file 1 the next three; later files
				// shrink as the queues empty.
				ConvertToDictionary(dicSplited,ConvertToString(table));
				SaveToFile(dicSplited,m_ProcessedFileName + "_" + fileIndex);
			}
		}
	}
	
	protected void OnGUI()
	{

	}
	
	void ConvertToDictionary(Dictionary<int,List<string>> dic,string text)
	{
		dic.Clear();
		int total = 0;
		string[] lines = text.Split(new char[]{'\n'});
		
		for(int i = 0;i < lines.Length;i++)
		{
			if(lines[i]!=string.Empty)
			{
				// The key is the first character minus 'a', so each line must start with a
				// lowercase letter; a second line with the same first character makes Add throw.
				int index = lines[i][0] - 97;	
				string[] words = lines[i].Split(new char[]{','});
				List<string> keptWords = new List<string>();
				foreach(string s in words)
				{
					// Keeps lengths up to m_oneWordLimitedLength: with 7, 'example' stays and
					// 'examples' is dropped.
					if(s != string.Empty && s.Length < m_oneWordLimitedLength+1)
					{
						bool isDuplicate = false;
						foreach(string keptWord in keptWords)
						{
							// Checked in lower case, as stored, so "Apple" after "apple" is a
							// duplicate.
							if(s.ToLower() == keptWord)
							{
								isDuplicate = true;
								break;
							}
						}
						if(!isDuplicate)
						{
							keptWords.Add(s.ToLower());
						}
					}
				}
				//sort the keptWords
				keptWords.Sort(_m_wordComparer);
				dic.Add(index,keptWords);
				total += keptWords.Count;
			}
		}
		Debug.Log("Total:" + total);
	}

	void ConvertToDictionaryEX(Dictionary<int,List<string>> dic,string text)
	{
		Dictionary<int,List<string>> classWordsToTable = new Dictionary<int, List<string>>();
		for(int i = 0;i < 26;i++)
		{
			List<string> classWords = new List<string>();
			// Heading each group with its letter lets ConvertToDictionary key the line, and a
			// letter with no words still yields a one-word line.
			classWords.Add(((char)(97+i)).ToString() );
			classWordsToTable.Add(i,classWords);
		}
			
		string[] lines = text.Split(new char[]{'\n'});
		
		foreach(string line in lines)
		{
			if(line!=string.Empty)
			{
				//split all words
				string[] words = line.Split(new char[]{','});
				foreach(string word in words)
				{
					if(word != string.Empty)
					{
					// A word starting with a digit or any character outside a to z gives an index
					// outside 0 to 25, and the lookup throws.
					int index = word[0].ToString().ToLower()[0] - 97;
					classWordsToTable[index].Add(word);
					}
				}
			}
		}
		string processedWords = string.Empty;
		
		// Line order does not matter, since ConvertToDictionary keys each line by its first
		// letter.
		foreach(List<string> letterWords in classWordsToTable.Values)
		{
			for(int i = 0;i < letterWords.Count;i++)
			{
				if(i == letterWords.Count - 1)
				{
					processedWords += letterWords[i] + "\n";
				}
				else
				{
					processedWords += letterWords[i] + ",";
				}
			}
		}
		ConvertToDictionary(dic,processedWords);
	}

	/// <summary>
	/// Converts to string.
	/// classified each words to 26 groups by the word's first character
	/// [a|abc,adc],[b|bnc,bnd] ...	[z|zdc,zer]
	/// </summary>
	/// <param name="table">Table.</param>
	string ConvertToString(Dictionary<int,Dictionary<int,Queue<string>>> table)
	{
		string processedText = string.Empty;
		
		for(int i = 0;i < 26 ;i++)
		{	
			//table[]得到每个字母各个长度的所有字母 [a[2 - 7][abc,adc....]
			Dictionary<int,Queue<string>> classWords = table[i];
			List<string> classWordsToTable = new List<string>();
			//首字母一定要是完成小写的a,b,c...
			classWordsToTable.Add(((char)(97+i)).ToString() );
			//对于每一个字母进行分析，抽出长度不同的abc...的字母各三个
			for(int len = 2;len <= m_oneWordLimitedLength;len++)
			{
				Queue<string> wordsInSameLength;
				//判断它是否有这个长度的单词，有的话就弹入list中
				if(classWords.TryGetValue(len,out wordsInSameLength))
				{
					// Stops at m_lengthOfWordsCount words or when the queue runs out. With limit 7
					// and count 3, a line holds the letter plus at most 18 words.
					for(int m = 0 ;wordsInSameLength.Count > 0 && m < m_lengthOfWordsCount; m++)
					{
						classWordsToTable.Add(wordsInSameLength.Dequeue());
					}
				}
			}
			
			for(int wordIndex = 0;wordIndex < classWordsToTable.Count;wordIndex++)
			{
				if(wordIndex == classWordsToTable.Count - 1)
				{
					processedText = processedText + classWordsToTable[wordIndex] + '\n';
				}
				else
				{
					processedText = processedText + classWordsToTable[wordIndex] + ",";
				}
			}
		}
		return processedText;
	}

	void SaveToFile(Dictionary<int,List<string>> dic,string filename)
	{
		Debug.Log("*************Processing*****************");
		// Writes under _m_filePath; the StreamWriter overwrites any file of the same name.
		StreamWriter sw = new StreamWriter(_m_filePath + filename + ".txt");
		foreach(List<string> words in dic.Values)
		{
			
			string WordsInOneLine = string.Empty;
			for(int i = 0;i < words.Count;i++)
			{ 
				string word = words[i];
				// Only the last word goes without a trailing comma.
				if(i == words.Count - 1)
				{
					WordsInOneLine += word;
				}
				else
				{
					WordsInOneLine = WordsInOneLine + word + ",";
				}
			}			
			sw.WriteLine(WordsInOneLine);
		}
		sw.Flush();
		sw.Close();
		Debug.Log("*************End Processing*****************");
	}
	//把所有长度小于上限的单词分配到各个组中
	void classWordsToSubTable(List<string> inWordlList, Dictionary<int,Queue<string>> classWords)
	{
		// Only lengths 2 to the limit get queues, so the one-letter heading and any longer word
		// are dropped.
		for(int j = 2; j <= m_oneWordLimitedLength;j++ )
		{
			classWords.Add(j,new Queue<string>());
		}

		foreach(string s in inWordlList)
		{
			//按照每个单词长度分类
			int len = s.Length;
			Queue<string> taregtQueue;
			if(classWords.TryGetValue(len,out taregtQueue))
			{
				// Queues keep the length-sorted order, which decides which split file each word
				// lands in.
				taregtQueue.Enqueue(s);
			}
		}
	}
}
