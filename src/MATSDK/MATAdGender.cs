/*
 * Ad gender values; UNKNOWN is zero, so it is the enum's default value.
 */
namespace MATSDK
{
    using UnityEngine;

    public enum MATAdGender
    {
        UNKNOWN = 0,
        MALE,
        FEMALE
    }   
}
