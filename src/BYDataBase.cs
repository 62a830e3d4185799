/*
 * ScriptableObject base with an empty overridable CSV hook; the generic subclass serializes a
 * record list.
 */
using System.Collections.Generic;
using UnityEngine;

public class BYDataBase : ScriptableObject 
{
	public virtual void CreateBinaryFile(TextAsset csvFile_)
	{
		// To implement in derived class
	}
}


public class BYDataTable<T> : BYDataBase
{
	[SerializeField]
	public List<T> records = new List<T>();
}
