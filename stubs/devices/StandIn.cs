// Stand-in devices for VALRAFEN (this machine has none of the machine's devices): the base of every stand-in.
namespace VALRAFEN.StandIns
{
    public abstract class StandIn : System.IDisposable
    {
        /// <summary> Name used on the stand-in program's control input, e.g. "robot". </summary>
        public abstract string Name { get; }

        /// <summary> A control line for this stand-in (state that a run sets, e.g. wafers in a FOUP). </summary>
        public virtual void Command(string[] words)
        {
        }

        public abstract void Dispose();
    }
}
