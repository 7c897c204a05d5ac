/*
 * Pairs one attribute with the amount of it that is required, as a poolable object. The
 * parameterless constructor and Reset give Unassigned and 0, and DeepCopy fills an instance drawn
 * from ClassPoolManager with both values.
 */
using UnityEngine;

public class RequiredAttribute : ClassPool 
{
	// The attribute type
	ClassificationManager.Attribute mAttribute;
	public ClassificationManager.Attribute attribute
	{
		get { return mAttribute; }
		set { mAttribute = value; }
	}
	
	// The required amount of this attribute
	int mAttributeValue;
	public int attributeValue
	{
		get { return mAttributeValue; }
		set { mAttributeValue = value; }
	}

	public RequiredAttribute()
	{
		Reset();
	}
	
	public RequiredAttribute(ClassificationManager.Attribute attribute, int attributeValue)
	{
		this.mAttribute = attribute;
		this.mAttributeValue = attributeValue;
	}
	
	public override void Reset ()
	{
		// Reset without calling our properties
		mAttribute = ClassificationManager.Attribute.Unassigned;
		mAttributeValue = 0;
	}
	
	/// <summary>
	/// Both fields are overwritten after the pool hands out the instance, so whatever that instance
	/// held before does not carry over.
	/// </summary>
	public RequiredAttribute DeepCopy()
	{
		RequiredAttribute requiredAttributeCopy = (RequiredAttribute)ClassPoolManager.instance.GetFromPool<RequiredAttribute>();

		requiredAttributeCopy.attribute = attribute;
		requiredAttributeCopy.attributeValue = attributeValue;

		return requiredAttributeCopy;		
	}
}
