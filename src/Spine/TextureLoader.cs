/*
 * Contract for loading an atlas page's texture and unloading it, plus texture wrap modes.
 */
namespace Spine {
	public interface TextureLoader {
		void Load (AtlasPage page, string path);

		void Unload (object texture);
	}

	public enum TextureWrap {
		MirroredRepeat,
		ClampToEdge,
		Repeat
	}
}
