// Stand-in for the AwaitExtensions helper the game uses: WrapErrors awaits a task and logs its fault.
using System;
using System.Threading.Tasks;
using UnityEngine;

public static class AwaitExtensions
{
    public static async void WrapErrors(this Task task)
    {
        try
        {
            await task;
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }
}
