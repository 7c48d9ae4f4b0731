/*
 * Translates condition names shown to users into the underscore-cased column names used elsewhere,
 * and lists the condition names that can be offered.
 */
using System;
using System.Runtime.CompilerServices;

namespace elvotor.Enum;

public static class ConditionsTermsList
{
    /// <summary>
    /// Matches the exact, case-sensitive display string, so "Crohn's Disease" returns
    /// "Crohns_disease" while "crohn's disease" or any unlisted name returns null. It also accepts
    /// "HIV", returning "Hiv", which ConditionArray does not list.
    /// </summary>
    public static string ParseColumnName(string condition)
    {
        switch (condition)
        {
            case "ADD/ADHD":
                return "Add_adhd";
            case "Alzheimer's":
                return "Alzheimers";
            case "Anorexia":
                return "Anorexia";
            case "Anxiety":
                return "Anxiety";
            case "Arthritis":
                return "Arthritis";
            case "Asthma":
                return "Asthma";
            case "Bipolar Disorder":
                return "Bipolar_disorder";
            case "Cancer":
                return "Cancer";
            case "Crohn's Disease":
                return "Crohns_disease";
            case "Epilepsy":
                return "Epilepsy";
            case "Fibromyalgia":
                return "Fibromyalgia";
            case "Gastrointestinal Disorder":
                return "Gastrointestinal_disorder";
            case "Glaucoma":
                return "Glaucoma";
            case "Hypertension":
                return "Hypertension";
            case "Migraines":
                return "Migraines";
            case "Multiple Sclerosis":
                return "Multiple_sclerosis";
            case "Muscular Dystrophy":
                return "Muscular_dystrophy";
            case "PMS":
                return "Pms";
            case "PTSD":
                return "Ptsd";
            case "Phantom Limb Pain":
                return "Phantom_limb_pain";
            case "Spinal Cord Injury":
                return "Spinal_cord_injury";
            case "Tinnitus":
                return "Tinnitus";
            case "HIV":
                return "Hiv";
            default:
                return null;
        }
    }

    /// <summary>
    /// Each of the 22 entries has a case in ParseColumnName, so passing any element of this array
    /// returns a non-null column name.
    /// </summary>
    public static string[] ConditionArray = new string[]
    {
    "ADD/ADHD",
    "Alzheimer's",
    "Anorexia",
    "Anxiety",
    "Arthritis",
    "Asthma",
    "Bipolar Disorder",
    "Cancer",
    "Crohn's Disease",
    "Epilepsy",
    "Fibromyalgia",
    "Gastrointestinal Disorder",
    "Glaucoma",
    "Hypertension",
    "Migraines",
    "Multiple Sclerosis",
    "Muscular Dystrophy",
    "PMS",
    "PTSD",
    "Phantom Limb Pain",
    "Spinal Cord Injury",
    "Tinnitus"
    };

}
