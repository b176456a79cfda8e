/*
 * Tracks progress through a typed key sequence, one key-down per call; a wrong key restarts it,
 * and the final key returns true.
 */
using UnityEngine;

internal class Cheat
{
	private readonly string _code;
	private int _index;

	public Cheat(string code)
	{
		_code = code;
	}

	public bool Check()
	{
		if(!Input.anyKeyDown)
		{
			return false;
		}

		if(Input.GetKeyDown(_code[_index++].ToString()))
		{
			if(_index < _code.Length)
			{
				return false;
			}

			_index = 0;
			return true;
		}

		_index = 0;
		return false;
	}
}
