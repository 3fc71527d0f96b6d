/*
 * Defines a three-choice enum with explicit values zero to two.
 */
namespace SWIFT
{
    public enum UserTypeChoice { AllControls = 0, BANA = 1, Standard = 2 };
}
