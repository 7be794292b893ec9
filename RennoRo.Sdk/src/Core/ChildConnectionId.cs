/*
 * Identifies a device reached through another connection: a root connection id plus a Gnp address,
 * with the transport taken from the root. Two ids are equal only when both are ChildConnectionId
 * with equal roots and the same address, so any other kind of IConnectionId compares unequal.
 */
using System.Collections.Generic;
using RennoRo.Sdk.Core.Types;
using RennoRo.Sdk.LanvaRen;
using RennoRo.Sdk.ToolsAndHelpers;

namespace RennoRo.Sdk.Core
{
    internal class ChildConnectionId : IConnectionId, System.IEquatable<IConnectionId>, System.IEquatable<ChildConnectionId>
    {
        private readonly RootConnectionId parentId;
        private readonly Address gnpAddress;

        private static readonly HashCodeGenerator HashCodeGenerator = new HashCodeGenerator(261155716);

        public bool IsChild => true;

        public string TransportId => parentId.TransportId;

        public ChildConnectionId(RootConnectionId parentId, Address gnpAddress)
        {
            this.parentId = parentId;
            this.gnpAddress = gnpAddress;
        }

        public bool Equals(ChildConnectionId? other)
        {
            return null != other 
                   && parentId.Equals(other.parentId)
                   && gnpAddress == other.gnpAddress;
        }
        
        public bool Equals(IConnectionId? other)
        {
            return Equals(other as ChildConnectionId);
        }

        public override bool Equals(object? obj)
        {
            return Equals(obj as ChildConnectionId);
        }

        /// <summary>
        /// Only values that Equals also compares are hashed, because IsChild is constant and
        /// TransportId comes from the root. Equal ids therefore hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return HashCodeGenerator.CombineHashCodes(new int[]
            {
                IsChild.GetHashCode(), EqualityComparer<string>.Default.GetHashCode(TransportId), EqualityComparer<RootConnectionId>.Default.GetHashCode(parentId), gnpAddress.GetHashCode()
            });
        }

        /// <summary>
        /// The address Id is printed as at least two uppercase hex digits. For example, Id 5 on
        /// transport "usb" gives "0x05@usb".
        /// </summary>
        public override string ToString() {
            return $"0x{gnpAddress.Id:X2}@{TransportId}";
        }
    }
}
