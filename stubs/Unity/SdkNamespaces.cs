// Stand-in for outside SDKs the game's files import but use nothing from: their namespaces only.
namespace MyMiSDK
{
}

namespace CryptSDK
{
}

namespace com.wostore.unipay.runtime
{
}
