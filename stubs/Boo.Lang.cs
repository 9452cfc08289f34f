// Stand-in for the Boo language runtime: only the namespace that two scripts import, which they use nothing of.
namespace Boo.Lang {
}
