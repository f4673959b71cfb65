/*
 * Mutable struct holding a progress position with its minimum and maximum; its plain fields
 * enforce no range between them.
 */
using System.Web;
using Devart.SytaTor.Documenter.Presenter;
using Devart.SytaTor.Repository;

namespace Devart.SytaTor.Documenter.Presenter
{
    public struct ProgressValue
    {
        public int Position;
        public int Max;
        public int Min;
    }
}
