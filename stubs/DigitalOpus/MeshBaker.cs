// Stand-in for the Mesh Baker asset (DigitalOpus.MB.Core), not the asset itself: empty types named by the
// Mesh Baker interfaces in src/DigitalOpus so they compile. No job of the game uses them.
namespace DigitalOpus.MB.Core
{
    public class AtlasPackingResult { }
    public class MB3_TextureCombiner { }
    public class ShaderTextureProperty { }
    public interface MB2_EditorMethodsInterface { }

    public class MB3_TextureCombinerPipeline
    {
        public class TexturePipelineData { }
    }
}
