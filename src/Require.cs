/*
 * Two plain data types: a named base request, and a named result holding a LitJson response.
 */
using UnityEngine;


public class baseReq
{
    public string name = string.Empty;
}

public class Result
{
    public string name = string.Empty;
    public LitJson.JsonData response;
}
