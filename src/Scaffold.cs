// SCAFFOLD: compile-only placeholders generated from shared/GAPS.md; each group is removed as its real code lands.
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace DNPStack
{
    // ---- group (a) types ----
    // ---- end (a) types ----

    // ---- group (b) types ----
    // ---- end (b) types ----

    // ---- group (c) types ----
    // ---- end (c) types ----

    // ---- group (d) types ----
    // ---- end (d) types ----

    // ---- group (e) types ----
    // ---- end (e) types ----

    // ---- group (f) types ----
    // ---- end (f) types ----

    // ---- group (g) types ----
    // ---- end (g) types ----

    // ---- group (h) types ----
    // ---- end (h) types ----

    // ---- group (i) types ----
    // ---- end (i) types ----

    public partial class MainForm
    {
        // ---- group (a) ----
        // ---- end (a) ----

        // ---- group (b) ----
        // ---- end (b) ----

        // ---- group (c) ----
        // ---- end (c) ----

        // ---- group (d) ----
        // ---- end (d) ----

        // ---- group (e) ----
        // ---- end (e) ----

        // ---- group (f) ----
        // ---- end (f) ----

        // ---- group (g) ----
        // ---- end (g) ----

        // ---- group (h) ----
        // ---- end (h) ----

        // ---- group (i) ----
        // ---- end (i) ----

    }
}
