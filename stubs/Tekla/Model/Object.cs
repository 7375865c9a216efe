// Stand-in for Tekla Structures' Object: anything in the model that has an Identifier.
namespace Tekla.Structures.Model
{
    public abstract class Object
    {
        public Identifier Identifier { get; set; } = new Identifier();
    }
}
