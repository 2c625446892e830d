// Stands in for the plug-in namespaces the game imports but does not use: Stores (store helpers) and DarkTonic.MasterAudio (audio plug-in).
namespace Stores
{
	static class StoresNamespace {}
}

namespace DarkTonic.MasterAudio
{
	static class MasterAudioNamespace {}
}
