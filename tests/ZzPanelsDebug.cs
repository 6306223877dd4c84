using Xunit;
using UnityEngine;
public class ZzPanelsDebug
{
    [Fact]
    public void Dbg()
    {
        using (TestScene scene = new TestScene())
        {
            scene.LogIn("cashier", "pass");
            Engine.RunFor(2);
            System.IO.File.WriteAllText("/tmp/panels-dbg.txt", scene.Run("show Canvas") + "\nEXC:" + string.Join("\n", Engine.exceptions));
        }
    }
}
