// Stand-in for the DevExpress libraries: filled area by area (see README.md).
namespace DevExpress
{
}
