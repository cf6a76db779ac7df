// Stand-in: namespaces that the scripts import and use nothing from, each with one empty class
// so that their using lines compile.
namespace UnityEngine.UI { class Placeholder { } }
namespace UnityEngine.Events { class Placeholder { } }
namespace UnityEngine.SocialPlatforms.GameCenter { class Placeholder { } }
