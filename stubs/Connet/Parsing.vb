' Stand-in for the Connet knowledge engine (not to be had): loading a domain from
' knowledge-base tables. The parser: text -> paragraphs -> sentences -> words, the words
' found by forward maximum matching on the domain's concept names.
Imports System.Collections
Imports System.Collections.Generic
Imports System.Text

Namespace Connet

    ''' <summary>A unit of parsed text; Member holds its parts.</summary>
    Public MustInherit Class Parsing
        Private ReadOnly _member As New ArrayList()

        Public ReadOnly Property Member As ArrayList
            Get
                Return _member
            End Get
        End Property
    End Class

    ''' <summary>A text: Member holds its Paragraphs.</summary>
    Public Class Text
        Inherits Global.Connet.Parsing

        Private Shared _domain As Global.Connet.Domain
        Private Shared ReadOnly SentenceEnds As String = "。！？；!?;"

        ''' <summary>The domain whose concept names the parser matches; when Nothing, Server.CurServer.CurDomain.</summary>
        Public Shared Property Domain As Global.Connet.Domain
            Get
                Return _domain
            End Get
            Set(value As Global.Connet.Domain)
                _domain = value
            End Set
        End Property

        ''' <summary>Parses text: paragraphs on line breaks, sentences on 。！？；!?;, words by forward maximum matching.</summary>
        Public Sub Parsing(text As String)
            Member.Clear()
            If text Is Nothing Then Return
            Dim dom = _domain
            If dom Is Nothing AndAlso Server.CurServer IsNot Nothing Then dom = Server.CurServer.CurDomain
            If dom Is Nothing Then Throw New InvalidOperationException("Connet.Text.Parsing: no domain (set Text.Domain or create a Connet.Server).")

            For Each line In text.Split({vbCrLf, vbCr, vbLf}, StringSplitOptions.None)
                Dim para As New Paragraph()
                ParseParagraph(line, dom, para)
                If para.Member.Count > 0 Then Member.Add(para)
            Next
        End Sub

        Private Shared Sub ParseParagraph(line As String, dom As Global.Connet.Domain, para As Paragraph)
            Dim lower = line.ToLowerInvariant()
            Dim sent As New Sentence()
            Dim run As New StringBuilder()
            Dim i = 0
            While i < line.Length
                Dim length = LongestMatch(lower, i, dom)
                If length > 0 Then
                    Flush(run, sent)
                    sent.Member.Add(New Phrase(line.Substring(i, length), CType(dom.ConceptsByLowerName(lower.Substring(i, length)), ArrayList)))
                    i += length
                    Continue While
                End If
                Dim ch = line(i)
                If SentenceEnds.IndexOf(ch) >= 0 Then
                    Flush(run, sent)
                    If sent.Member.Count > 0 Then para.Member.Add(sent)
                    sent = New Sentence()
                ElseIf Char.IsWhiteSpace(ch) OrElse Char.IsPunctuation(ch) OrElse Char.IsControl(ch) Then
                    Flush(run, sent)
                Else
                    run.Append(ch)
                End If
                i += 1
            End While
            Flush(run, sent)
            If sent.Member.Count > 0 Then para.Member.Add(sent)
        End Sub

        ''' <summary>The length of the longest concept name matching lower at start; 0 when none.</summary>
        Private Shared Function LongestMatch(lower As String, start As Integer, dom As Global.Connet.Domain) As Integer
            Dim longest As Integer
            If Not dom.MaxNameLength.TryGetValue(lower(start), longest) Then Return 0
            For length = Math.Min(longest, lower.Length - start) To 1 Step -1
                If dom.ConceptsByLowerName.ContainsKey(lower.Substring(start, length)) Then Return length
            Next
            Return 0
        End Function

        Private Shared Sub Flush(run As StringBuilder, sent As Sentence)
            If run.Length = 0 Then Return
            sent.Member.Add(run.ToString())
            run.Clear()
        End Sub
    End Class

    ''' <summary>A paragraph: Member holds its Sentences.</summary>
    Public Class Paragraph
        Inherits Global.Connet.Parsing
    End Class

    ''' <summary>A group of sentences (a type the callers test for; the parser does not produce it).</summary>
    Public Class SentGroup
        Inherits Global.Connet.Parsing
    End Class

    ''' <summary>A sentence: Member holds its words, a Phrase for each concept name found, a String for other runs.</summary>
    Public Class Sentence
        Inherits Global.Connet.Parsing
    End Class

    ''' <summary>A word found in the domain: its text as written and every Concept of that name.</summary>
    Public Class Phrase
        Private ReadOnly _phrase As String
        Private ReadOnly _meaning As ArrayList

        Friend Sub New(text As String, concepts As ArrayList)
            _phrase = text
            _meaning = New ArrayList(concepts)
        End Sub

        ''' <summary>The text of the phrase as written in the input.</summary>
        Public ReadOnly Property Phrase As String
            Get
                Return _phrase
            End Get
        End Property

        ''' <summary>Every Concept of that name.</summary>
        Public ReadOnly Property Meaning As ArrayList
            Get
                Return _meaning
            End Get
        End Property

        Public Overrides Function ToString() As String
            Return _phrase
        End Function
    End Class

End Namespace
