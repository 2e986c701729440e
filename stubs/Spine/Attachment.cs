// Stand-in for spine-csharp's Spine.Attachment (a named thing a slot shows).
namespace Spine
{
    public abstract class Attachment
    {
        protected Attachment(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }
}
