using Microsoft.VisualBasic.ApplicationServices;
using Microsoft.VisualBasic.CompilerServices;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;

namespace LR_Launcher.My {
    [GeneratedCode("MyTemplate", "11.0.0.0")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal class MyApplication : ConsoleApplicationBase
    {
        [DebuggerNonUserCode]
        public MyApplication()
        {
        }
    }
}
