using System;
using System.Collections.Generic;

namespace Telvevan.Components.Services.Navigation
{
    /// <summary>
    /// An app address split by <see cref="NavigationUriHelper.ParseUri"/>. Two addresses are equal
    /// when their <see cref="AbsoluteUri"/> is, so the virtual URL identifier does not count.
    /// </summary>
    public sealed class NavigationUri : IEquatable<NavigationUri>
    {
        /// <summary>
        /// The relative address as navigated, virtual URL identifier included.
        /// </summary>
        public required string OriginalRelativeUri { get; init; }

        /// <summary>
        /// The absolute address as navigated, virtual URL identifier included.
        /// </summary>
        public required string OriginalAbsoluteUri { get; init; }

        public required string BaseUri { get; init; }

        /// <summary>
        /// The absolute address without the virtual URL identifier.
        /// </summary>
        public required string AbsoluteUri { get; init; }

        /// <summary>
        /// The relative address without the virtual URL identifier.
        /// </summary>
        public required string RelativeUri { get; init; }

        /// <summary>
        /// The path relative to the base, with no query, hash or virtual URL identifier.
        /// </summary>
        public required string LocationPath { get; init; }

        public string? QueryString { get; init; }

        /// <summary>
        /// The identifier after the virtual URL char, without the char.
        /// </summary>
        public string? VirtualUrlIdentifier { get; init; }

        /// <summary>
        /// The unescaped segments of <see cref="LocationPath"/>.
        /// </summary>
        public required string[] Segments { get; init; }

        public Dictionary<string, string>? QueryStringTokens { get; init; }

        public bool Equals(NavigationUri? other) => other is not null && string.Equals(AbsoluteUri, other.AbsoluteUri, StringComparison.Ordinal);

        public override bool Equals(object? obj) => Equals(obj as NavigationUri);

        public override int GetHashCode() => StringComparer.Ordinal.GetHashCode(AbsoluteUri);

        public static bool operator ==(NavigationUri? left, NavigationUri? right) => left is null ? right is null : left.Equals(right);

        public static bool operator !=(NavigationUri? left, NavigationUri? right) => !(left == right);

        public override string ToString() => OriginalAbsoluteUri;
    }
}
