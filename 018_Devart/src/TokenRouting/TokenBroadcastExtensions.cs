/*
 * Broadcasts one lexer token to a sequence of handlers through thirteen extension methods that
 * differ only in which ITokenHandler member they call. A caller holding a collection of handlers
 * picks the method for the notification it wants and passes one IToken. Each method walks the
 * sequence in its own enumeration order and hands that same token to every handler in turn. No
 * state is kept between calls and nothing is returned, so any effect lives in the handlers
 * themselves.
 */
namespace TokenRouting {
    /// <summary>
    /// Being static and internal, these methods extend any handler sequence inside this assembly,
    /// so a list or array of handlers can call them directly.
    /// </summary>
    internal static class TokenBroadcastExtensions {
        /// <summary>
        /// NoInlining keeps each forwarder as its own JIT-compiled method, so it shows as a
        /// separate frame in stack traces and profiles instead of being folded into its caller.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void ForwardTokenToHandlersOne(this System.Collections.Generic.IEnumerable<MxSHpcvZMb09oXHalw.ITokenHandler> e, Devart.SytaTor.LanguageService.Lexer.IToken f) {
            // A null sequence throws NullReferenceException here, because an extension call on
            // null still runs the body; an empty sequence returns without calling anything.
            foreach (var h in e) {
                // Handlers run one after another, so if one throws, the remaining handlers never
                // receive this token; a null element in the sequence also throws here.
                h.DEvBKKEne4(f);
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void ForwardTokenToHandlersTwo(this System.Collections.Generic.IEnumerable<MxSHpcvZMb09oXHalw.ITokenHandler> e, Devart.SytaTor.LanguageService.Lexer.IToken f) {
            foreach (var h in e) {
                // Same loop as the first forwarder; only the member called differs, so a new
                // notification means adding another method of this shape.
                h.aoVBiLFFPJ(f);
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void ForwardTokenToHandlersThree(this System.Collections.Generic.IEnumerable<MxSHpcvZMb09oXHalw.ITokenHandler> e, Devart.SytaTor.LanguageService.Lexer.IToken f) {
            foreach (var h in e) {
                h.AxJBxCgB9N(f);
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void ForwardTokenToHandlersFour(this System.Collections.Generic.IEnumerable<MxSHpcvZMb09oXHalw.ITokenHandler> e, Devart.SytaTor.LanguageService.Lexer.IToken f) {
            foreach (var h in e) {
                h.hE3BSbEUfQ(f);
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void ForwardTokenToHandlersFive(this System.Collections.Generic.IEnumerable<MxSHpcvZMb09oXHalw.ITokenHandler> e, Devart.SytaTor.LanguageService.Lexer.IToken f) {
            foreach (var h in e) {
                // The token is not filtered, and null is passed along too: each handler receives f
                // exactly as the caller gave it.
                h.ll3BZEAy4S(f);
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void ForwardTokenToHandlersSix(this System.Collections.Generic.IEnumerable<MxSHpcvZMb09oXHalw.ITokenHandler> e, Devart.SytaTor.LanguageService.Lexer.IToken f) {
            foreach (var h in e) {
                h.N3EBU945JD(f);
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void ForwardTokenToHandlersSeven(this System.Collections.Generic.IEnumerable<MxSHpcvZMb09oXHalw.ITokenHandler> e, Devart.SytaTor.LanguageService.Lexer.IToken f) {
            foreach (var h in e) {
                h.idmB41Ow69(f);
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void ForwardTokenToHandlersEight(this System.Collections.Generic.IEnumerable<MxSHpcvZMb09oXHalw.ITokenHandler> e, Devart.SytaTor.LanguageService.Lexer.IToken f) {
            foreach (var h in e) {
                h.cTCBwFBrRO(f);
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void ForwardTokenToHandlersNine(this System.Collections.Generic.IEnumerable<MxSHpcvZMb09oXHalw.ITokenHandler> e, Devart.SytaTor.LanguageService.Lexer.IToken f) {
            foreach (var h in e) {
                // The sequence is enumerated anew on every call, so a lazily built sequence reruns
                // its query each time any forwarder is used.
                h.lwUBGw6x75(f);
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void ForwardTokenToHandlersTen(this System.Collections.Generic.IEnumerable<MxSHpcvZMb09oXHalw.ITokenHandler> e, Devart.SytaTor.LanguageService.Lexer.IToken f) {
            foreach (var h in e) {
                h.MjuBgR6v6v(f);
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void ForwardTokenToHandlersEleven(this System.Collections.Generic.IEnumerable<MxSHpcvZMb09oXHalw.ITokenHandler> e, Devart.SytaTor.LanguageService.Lexer.IToken f) {
            foreach (var h in e) {
                h.Ru3BFpAS3B(f);
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void ForwardTokenToHandlersTwelve(this System.Collections.Generic.IEnumerable<MxSHpcvZMb09oXHalw.ITokenHandler> e, Devart.SytaTor.LanguageService.Lexer.IToken f) {
            foreach (var h in e) {
                h.nOuBfhPHdL(f);
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void ForwardTokenToHandlersThirteen(this System.Collections.Generic.IEnumerable<MxSHpcvZMb09oXHalw.ITokenHandler> e, Devart.SytaTor.LanguageService.Lexer.IToken f) {
            foreach (var h in e) {
                // Like the others, this loop takes no lock, so a sequence changed during the walk
                // behaves as its own enumerator dictates.
                h.IBwBPTFFpK(f);
            }
        }
    }
}
