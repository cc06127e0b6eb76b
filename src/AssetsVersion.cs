/*
 * Holds a name N paired with an integer version V.
 */
using UnityEngine;

public class AssetsVersion {
	public AssetsVersion(){}
	public AssetsVersion(string name, int version){
		N = name;
		V = version;
	}
	public string N;
	public int V;
}
