// Imported by some games; holds nothing they use.
namespace EduUtils.Input { }
