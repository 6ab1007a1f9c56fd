/*
 * Holds a caller-supplied list of local ad network names next to two fixed lists of partner
 * network names, and the class is marked serializable. The constructor fills the partner fields
 * from static lists that every instance shares. Equality looks only at the local lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BrataRen.Framework.Services.DataPolicy
{
[Serializable]
public class AdNetworkList
{
	public List<string> localNetworkList;
	public List<string> partnerNetworkList;
	public List<string> mopubPartnerNetworkList;

	/// <summary>
	/// This one static instance is assigned to each object's partnerNetworkList, so a change made
	/// through any instance shows up in all of them.
	/// </summary>
	private static readonly List<string> partnerList = new List<string>(
		new []
		{
            "adcolony",
            "admob",
            "aerserv",
            "applovin",
            "baidu",
            "chartboost",
            "conversant",
            "doubleclick",
            "fyber",
            "inmobi",
            "ironsource",
            "mopub",
            "oath",
            "salesforce",
            "smaato",
            "tapjoy",
            "unity",
            "vungle",
            "yeahmobi"
        });

	private static readonly List<string> mopubPartnerList = new List<string>(
		new[]
		{
            "adcolony",
            "applovin",
            "chartboost",
            "conversant",
            "facebook",
            "flurry",
            "ironsource",
            "lifestreet",
            "mobfox",
            "mobilecore",
            "onemobile",
            "tapjoy",
            "unity",
            "vungle"
        });


	/// <summary>
	/// Stores the given list reference itself, not a copy, so later changes by the caller appear
	/// here.
	/// </summary>
	public AdNetworkList(List<string> localNetworkList)
	{
		this.localNetworkList = localNetworkList;
		partnerNetworkList = partnerList;
		mopubPartnerNetworkList = mopubPartnerList;
	}

	public override bool Equals(object obj)
	{
		if (obj == null || !(obj is AdNetworkList))
		{
			return false;
		}

		var adNetworkList = obj as AdNetworkList;

		// If either local list is null, reading Count throws here instead of returning false.
		if (localNetworkList.Count != adNetworkList.localNetworkList.Count)
		{
			return false;
		}

		// The count check plus containment does not compare how often names occur, so
		// ["a","a","b"] and ["a","b","b"] are equal, while order never matters.
		return localNetworkList.All(adNetworkList.localNetworkList.Contains);
	}
}
}
