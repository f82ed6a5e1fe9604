/*
 * Reads and writes whole files by name under Unity's persistent data path through a lazily created
 * single instance. The path and existence checks are static.
 */
using System.IO;
using UnityEngine;

/// <summary>
/// 다운로드한 파일(게임 데이터, 배너)을 기기 저장소에 읽고 쓴다.
/// </summary>
public class FileController
{
	private static FileController _instance;

	public static FileController Instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = new FileController();
			}
			return _instance;
		}
	}

	public static string GetPathDependOnPlatform(string fileName)
	{
		return Path.Combine(Application.persistentDataPath, fileName);
	}

	public static bool CheckFileExist(string fileName)
	{
		return File.Exists(GetPathDependOnPlatform(fileName));
	}

	public void WriteBytes(string fileName, byte[] bytes)
	{
		// File.WriteAllBytes replaces any existing file of that name.
		File.WriteAllBytes(GetPathDependOnPlatform(fileName), bytes);
	}

	public byte[] ReadBytes(string fileName)
	{
		return File.ReadAllBytes(GetPathDependOnPlatform(fileName));
	}
}
