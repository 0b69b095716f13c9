/*
 * Shared base holding the resource path that each data table sets just before loading its JSON.
 */
using UnityEngine;
using LitJson;

public class DBaseTable
{
	public static string DATA_FULL_PATH;
}
