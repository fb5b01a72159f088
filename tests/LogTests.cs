/*
 * Checks that CDebug.Log.Message reaches the captured log only while isEnable is on, and leaves
 * the flag on afterwards.
 */
using UnityEngine;
using Xunit;

public class LogTests : World
{
    [Fact]
    public void MessageReachesDebugLogOnlyWhileEnabled()
    {
        CDebug.Log.isEnable = true;
        CDebug.Log.Message("first");
        CDebug.Log.isEnable = false;
        CDebug.Log.Message("second");
        CDebug.Log.isEnable = true;

        Assert.Equal("first\n", output.ToString().Replace("\r", ""));
    }
}
