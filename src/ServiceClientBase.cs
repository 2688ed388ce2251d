using System;
using System.Collections.Generic;
using System.Threading;
using System.CodeDom.Compiler;

/// <summary>base calss for services clients</summary>
public class ServiceClientBase
{        
    /// <summary>default timeout of async call</summary>
    protected const int Timeout = 30000;
    /// <summary>calls queue</summary>
    protected List<CallState> queue = new List<CallState>();
    /// <summary>syncronizer</summary>
    protected readonly object sync = new object();
    /// <summary>web server port</summary>
    public static int ServerPort = 80;
    /// <summary>web server address</summary>
    public static string ServerAddress = "sync.example";
    /// <summary>version of SyncAPI</summary>
    public static string ApiVersion = "/v7";
    /// <summary>outputs message to console</summary>
    protected static void Trace(string message)
    {
        Console.WriteLine(message);
    }
}
