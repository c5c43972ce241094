// Stand-in for the ootii Message Dispatcher: only the namespace that MatchController's using names.
namespace com.ootii.Messages { }
