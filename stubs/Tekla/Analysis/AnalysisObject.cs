// Stand-in for Tekla Structures' analysis model object types. The link only names their types; the stand-in's model
// never holds any.
using Tekla.Structures.Model;

namespace Tekla.Structures.Analysis
{
    public class AnalysisObject : ModelObject
    {
    }

    public class AnalysisPart : ModelObject
    {
    }
}
